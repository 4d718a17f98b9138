/*
 * Each frame, once destination and shader are set, fills destination with clearColor through a
 * material built once from the shader, then blits the optional material over it. In play mode the
 * fill waits for end of frame, and the previously active render target is restored afterwards.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class RenderToTexture : MonoBehaviour {

    public Shader renderToTextureShader;

    private Material renderToTextureMaterial;

    public RenderTexture destination;
    public Color clearColor;

    public Material material;

    private void Update()
    {
        if (!CheckResources())
            return;

        StartCoroutine(UpdateTexture());
    }

    private bool CheckResources()
    {
        if (destination == null)
            return false;

        if (renderToTextureShader == null)
            return false;

        if (renderToTextureMaterial == null) {
            renderToTextureMaterial = new Material(renderToTextureShader);
            renderToTextureMaterial.hideFlags = HideFlags.HideAndDontSave;
        }

        return true;
    }

    private IEnumerator UpdateTexture()
    {
        if (Application.isPlaying)
            yield return new WaitForEndOfFrame();

        // Use discard to prevent 2X2 performance penalty from using BLIT to clear
        destination.DiscardContents();

        RenderTexture oldRenderTexture = RenderTexture.active;
        RenderTexture.active = destination;

        renderToTextureMaterial.color = clearColor;
        // Pass 0 of the shader material, tinted with clearColor, draws into the active target,
        // which is destination here.
        Graphics.Blit(null, renderToTextureMaterial, 0);

        if (material != null)
        {
            Graphics.Blit(null, material);
        }

        RenderTexture.active = oldRenderTexture;
    }

}
