/*
 * Publishes a cloud shadow texture and its scale/bias as global shader values on enable and every
 * frame, in the editor too, so any shader can sample them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IxretecCloudShadow : MonoBehaviour
{
	public Texture  cloudShadowTexture;
	public Vector4  cloudScaleBias = new Vector4(1.0f, 1.0f, 0.0f, 0.0f);
	
	public void OnEnable()
	{
		Update();
	}

	public void Update()
	{
		UpdateGlobalShaderConstants();
	}

	private void UpdateGlobalShaderConstants()
	{	
		Shader.SetGlobalTexture("_GlobalCloudShadow", cloudShadowTexture);
		Shader.SetGlobalVector("_GlobalCloudScaleBias", cloudScaleBias);
	}
}
