using UnityEngine;

[System.Serializable]
public class MohawkCursor
{
    // Need to ensure that this file and its objects are serializable. Try to avoid defaulting
    // member variables or converting them to properties.
    public Texture2D cursor;
    public Vector2 hotspot = new Vector2(0f, 0f);
}

[System.Serializable]
public class CursorCollection : ScriptableObject
{
    // Need to ensure that this file and its objects are serializable. Try to avoid defaulting
    // member variables or converting them to properties.
    public MohawkCursor normal;
    public MohawkCursor disabled;
    public MohawkCursor scan;
    public MohawkCursor build;
    public MohawkCursor claim;
    public MohawkCursor sabotageTarget;

    public static void SetCursor(MohawkCursor newCursor)
    {
        // A null entry leaves the current cursor in place.
        if (newCursor == null) return;

        Cursor.SetCursor(newCursor.cursor, newCursor.hotspot, CursorMode.Auto);
    }
}
