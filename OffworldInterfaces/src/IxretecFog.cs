/*
 * Each LateUpdate computes height-fog parameters and writes them as global shader values: density
 * times extinction colour with the height falloff in alpha, inscattering scaled by the main
 * directional light, and a fog plane placed around the main camera. The static offsets add to the
 * component's height offset, so other code can shift the fog height globally. Disabling zeroes all
 * three globals, which turns the fog off.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IxretecFog : MonoBehaviour
{
  public static float GlobalFogOffset
  {
    get;
    set;
  }
  public static float DebugFogOffset
  {
    get;
    set;
  }

  public float globalFogHeightOffset = 0.0f;
	public float globalFogPlaneTilt = 0.0f;
	public float globalFogDensity = 0.1f;
	public float globalFogHeightFalloff = 0.1f;
	public Color extinctionColor = Color.black;
	public Color inscatteringColor = Color.white;

	private void LateUpdate()
	{
    Plane		fogPlane = CalculateFogPlane(Camera.main);
    Color		fogDensityColor = globalFogDensity * extinctionColor;
    fogDensityColor.a = globalFogHeightFalloff;
    // The light colour is divided by four, and alpha is then reset to the inscattering colour's
    // own alpha rather than the product.
    Color inscattering = inscatteringColor * LightManager.GetMainDirectionalLightColor() / 4.0f;
    inscattering.a = inscatteringColor.a;
		Shader.SetGlobalColor("_GlobalFogDensity", fogDensityColor);
		Shader.SetGlobalColor("_GlobalFogInscattering", inscattering);
    Shader.SetGlobalVector("_GlobalFogHeightPlane", MathUtilities.PlaneToVector(fogPlane));
	}

    void OnEnable()
    {
        LateUpdate();
    }

    void OnDisable()
    {
        Shader.SetGlobalColor("_GlobalFogDensity", Color.black);
        Shader.SetGlobalColor("_GlobalFogInscattering", Color.black);
        Shader.SetGlobalVector("_GlobalFogHeightPlane", Vector4.zero);
    }

	private void OnValidate()
	{
		globalFogDensity = Mathf.Max(globalFogDensity, 0.0f);
		globalFogHeightFalloff = Mathf.Max(globalFogHeightFalloff, 0.0f);
	}
	
	private Plane CalculateFogPlane(Camera target)
	{
		Vector3		targetForward = target != null ? target.transform.forward : Vector3.forward;
		Vector3		targetPos = target != null ? target.transform.position : Vector3.zero;
		
		// Flattens the camera's forward vector onto the ground by removing its vertical part.
		Vector3		planeForward = Vector3.Normalize(targetForward - Vector3.Dot(targetForward, Vector3.up) * Vector3.up);
		Vector3		planeOffset = Vector3.Scale(targetPos, new Vector3(1.0f, 0.0f, 1.0f)) + globalFogPlaneTilt * targetPos.y * targetForward;
		// With tilt 0 the normal points straight up and the plane is horizontal through the
		// camera's x/z; a positive tilt leans the normal against the view direction, so the fog
		// height varies along the view.
		Vector3		planeNormal = Vector3.Normalize(Vector3.up - planeForward * globalFogPlaneTilt);

		Plane fogPlane = new Plane(planeNormal, planeOffset);
        // Subtracting from the plane distance moves the plane along its normal, raising it by the
        // summed offsets.
        fogPlane.distance -= globalFogHeightOffset + GlobalFogOffset + DebugFogOffset;
        return fogPlane;
	}
}
