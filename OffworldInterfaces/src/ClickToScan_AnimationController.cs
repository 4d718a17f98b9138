/*
 * Fades a glow multiplier on this object's renderer from glowFrom to glowTo over animationTime
 * seconds with a smoothstep ease, counting time only while the HUD camera fade is fading in. It
 * faces the main camera at start and deactivates itself once the HUD reports a scan has happened.
 */
using UnityEngine;

public class ClickToScan_AnimationController : MonoBehaviour
{
	public float animationTime = 15.0f;
	public float glowFrom = 10.0f;
	public float glowTo = 1.0f;
	
	private AppMain APP;

	private float				elapsedTime;
	private MaterialPropertyBlock	materialPropertyBlock;

	void Start()
	{
		materialPropertyBlock = new MaterialPropertyBlock();
        transform.rotation = Camera.main.transform.rotation;

		APP = AppMain.gApp;
	}


	void Update()
	{
		if (APP == null) { return; }

		if (APP.HUDListener.mCameraFade.IsFadeIn)
		{
			elapsedTime += Time.unscaledDeltaTime;
		}

		this.gameObject.SetActive(!APP.HUDListener.mbEverScanned);

		// The epsilon floor avoids dividing by zero, so an animationTime of 0 jumps straight to
		// glowTo.
		float percent = Mathf.Clamp01(elapsedTime / Mathf.Max (animationTime, MathUtilities.cEPSILON));
		percent = MathUtilities.SmoothStep(0.0f,1.0f,percent);
		materialPropertyBlock.Clear();
		materialPropertyBlock.AddFloat("_ColorMultiplier",Mathf.Lerp(glowFrom,glowTo,percent));
		GetComponent<Renderer>().SetPropertyBlock(materialPropertyBlock);
	}
}
