/*
 * Sets the renderer's team color alpha to 0 while team color coding is on and to 1 while it is
 * off. The manager is called only when the setting changes, and the -1 start value forces the
 * first apply.
 */
using UnityEngine;

public class TeamColorController : MonoBehaviour 
{
	private Renderer localRenderer;

	int colorCodeTeamAssetsCache = -1;
	
	private void Start()
	{
		localRenderer = GetComponent<Renderer>();
	}
	
	private void Update()
	{
		AppMain app = AppMain.gApp;

		if (app != null && app.GameRenderer != null && localRenderer != null)
		{
			int codeTeamAssets = app.GameRenderer.ColorCodeTeamAssets ? 1 : 0;

			if (colorCodeTeamAssetsCache != codeTeamAssets)
			{
				colorCodeTeamAssetsCache = codeTeamAssets;

				float alpha = colorCodeTeamAssetsCache == 1 ? 0f : 1f;
				MRenderManager.SetTeamColorAlpha(localRenderer, alpha);
			}
		}
	}
}
