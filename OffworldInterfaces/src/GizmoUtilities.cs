using System;
using UnityEngine;

/// <summary>
/// Scene-view drawing for the spline editor: axes as gizmos, and the editor's move handles. A
/// player has no scene view, so no handle is ever dragged and the "default handles" are only a
/// flag here.
/// </summary>
public static class GizmoUtilities
{
    public static bool DefaultHandlesHidden { get; private set; }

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

    // Where the handle was dragged to: with nothing dragging it, where it is.
    public static Vector3 DrawPositionHandle(Vector3 position)
    {
        return position;
    }

    // GUI points count from the top of the screen; the ray goes from the main camera through it.
    public static Ray GUIPointToWorldRay(Vector2 guiPoint)
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            return new Ray(new Vector3(guiPoint.x, Screen.height - guiPoint.y, 0.0f), Vector3.forward);
        }
        return camera.ScreenPointToRay(new Vector3(guiPoint.x, Screen.height - guiPoint.y, 0.0f));
    }

    public static void HideDefaultHandles(bool hide)
    {
        DefaultHandlesHidden = hide;
    }
}
