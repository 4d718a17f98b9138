/*
 * Pulses the emissive intensity of every renderer on this object and its active children between
 * lowerLimit and upperLimit along a cosine curve in real time, writing one shared
 * MaterialPropertyBlock to each renderer every frame.
 */
using UnityEngine;

public class ResourceCubeAnimator : MonoBehaviour 
{
	public float upperLimit = 10.0f;
	public float lowerLimit = 1.0f;
	public float duration = 1.0f;

	Renderer[] renderers = null;
	private MaterialPropertyBlock materialPropertyBlock = null;
	
	private int cEMISSIVE_INTENSITY_HANDLE;

	// Use this for initialization
	void Start() 
	{
		if (materialPropertyBlock == null) 
		{
			materialPropertyBlock = new MaterialPropertyBlock();
			renderers = GetComponentsInChildren<Renderer>(false);
			cEMISSIVE_INTENSITY_HANDLE = Shader.PropertyToID("_EmissiveIntensity");
		}
	}

	// Update is called once per frame
	void Update() 
	{
		if (renderers.Length == 0 || AppMain.gApp.HUDListener == null) 
		{
			return;
		}

		// Interpolate value with a cosine wave over time over duration
		float t = Time.realtimeSinceStartup / duration;
		// Eases from 0 at t = 0 to 1 at t = 1 and back to 0 at t = 2, so one full pulse lasts
		// twice duration.
		float t2 = -0.5f * Mathf.Cos(t * Mathf.PI) + 0.5f;
		float val = Mathf.Lerp(lowerLimit, upperLimit, t2);
		
		materialPropertyBlock.Clear();   
		materialPropertyBlock.AddFloat(cEMISSIVE_INTENSITY_HANDLE, val);	
		
		for (int i = 0; i < renderers.Length; i++) 
		{
			renderers[i].SetPropertyBlock(materialPropertyBlock);
		}

	}
}
