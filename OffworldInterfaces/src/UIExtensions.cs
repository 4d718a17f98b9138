using UnityEngine;

/// <summary>
/// Extension methods for the uGUI objects: cloning templates and measuring and placing rects in
/// world space.
/// </summary>
public static class UIExtensions
{
    static readonly Vector3[] sCorners = new Vector3[4];

    public static GameObject CloneUI(this GameObject original, GameObject parent)
    {
        return IxretecUI.CloneUI(original, parent);
    }

    public static float getWorldWidth(this RectTransform rect)
    {
        rect.GetWorldCorners(sCorners);
        return Vector3.Distance(sCorners[0], sCorners[3]);
    }

    public static float getWorldHeight(this RectTransform rect)
    {
        rect.GetWorldCorners(sCorners);
        return Vector3.Distance(sCorners[0], sCorners[1]);
    }

    public static void setPixelPosition(this RectTransform rect, Vector3 position)
    {
        rect.position = position;
    }

    // True when every point lies inside the canvas's rect (x and y, in world space).
    public static bool isWithinCanvas(this Canvas canvas, Vector3[] points)
    {
        ((RectTransform)canvas.transform).GetWorldCorners(sCorners);
        foreach (Vector3 point in points)
        {
            if (point.x < sCorners[0].x || point.x > sCorners[2].x || point.y < sCorners[0].y || point.y > sCorners[2].y)
            {
                return false;
            }
        }
        return true;
    }
}
