/*
 * Passes the camera's rendered image through the inherited image-effect material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HDRtoRGBMPostProcess : ImageEffectBase
{
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{			
		Graphics.Blit(source, destination, material);
	}
}
