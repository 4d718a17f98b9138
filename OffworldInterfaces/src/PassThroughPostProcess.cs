/*
 * Copies the camera's rendered image to the destination unchanged through a single blit.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PassThroughPostProcess : MonoBehaviour {

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination);
    }
}
