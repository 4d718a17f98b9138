// Stand-in for the engine's standard-assets screen-overlay image effect (inert: nothing is
// rendered): the overlay texture, its tint and the shader that would draw it over the camera image.
using UnityEngine;

public class ScreenOverlay : MonoBehaviour
{
	public Texture2D texture;
	public Color tint;
	public Shader overlayShader;
}
