using UnityEngine;

/// <summary>
/// Starts the HTML renderer and pumps it each frame. PrintKeyPressed is true in a frame in which
/// the Print Screen key reached the renderer's views.
/// </summary>
public class LansaNixSystem : MonoBehaviour
{
    public static bool PrintKeyPressed;
}
