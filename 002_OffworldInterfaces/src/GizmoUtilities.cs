using System;
using UnityEngine;

/// <summary>
/// Scene-view drawing for the spline editor: axes as gizmos, and the editor's move handles.
/// </summary>
public static class GizmoUtilities
{
    const string MANAGERS_ISSUE = "The application's managers and the networking layer";

    // The rotated x, y and z axes from position, in red, green and blue.
    public static void DrawAxis(Vector3 position, Quaternion rotation, float size)
    {
        Color oldColor = Gizmos.color;
        Gizmos.color = Color.red;
        Gizmos.DrawLine(position, position + rotation * Vector3.right * size);
        Gizmos.color = Color.green;
        Gizmos.DrawLine(position, position + rotation * Vector3.up * size);
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(position, position + rotation * Vector3.forward * size);
        Gizmos.color = oldColor;
    }

    public static Vector3 DrawPositionHandle(Vector3 position) { throw new NotImplementedException(MANAGERS_ISSUE); }
    public static Ray GUIPointToWorldRay(Vector2 guiPoint) { throw new NotImplementedException(MANAGERS_ISSUE); }
    public static void HideDefaultHandles(bool hide) { throw new NotImplementedException(MANAGERS_ISSUE); }
}
