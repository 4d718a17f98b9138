/*
 * Tracks registered lights in one shared component and feeds them to shaders. Lights enter and
 * leave through the static AddLight and RemoveLight, and every static entry point calls
 * CheckInstance first, which creates a hidden manager if none exists. Each Update publishes the
 * main directional light as global shader values, and callers then call UpdateShaderConstants per
 * renderer to pack up to four nearby point lights into that renderer's matrices.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class LightManager : MonoBehaviour 
{
	static int cLOCAL_LIGHT_POSITIONS_HANDLE;
	static int cLOCAL_LIGHT_COLORS_HANDLE;
	static int cGLOBAL_DIRECTIONAL_LIGHT_VECTOR_HANDLE;
	static int cGLOBAL_DIRECTIONAL_LIGHT_COLOR_HANDLE;

	/// <summary>
	/// A set, so registering a light twice keeps one entry and removing an unregistered light does
	/// nothing.
	/// </summary>
	HashSet<Light> allLights = new HashSet<Light>();

	/// <summary>
	/// Reused for every non-particle renderer and cleared before each use, so one renderer's values
	/// don't carry over to the next.
	/// </summary>
	MaterialPropertyBlock tempProperties = new MaterialPropertyBlock();

	static LightManager instance = null;

	public int lightCount; // For debug purpose

	void Awake()
	{
		cLOCAL_LIGHT_POSITIONS_HANDLE = Shader.PropertyToID("_LocalLightPositions");
		cLOCAL_LIGHT_COLORS_HANDLE = Shader.PropertyToID("_LocalLightColors");
		cGLOBAL_DIRECTIONAL_LIGHT_VECTOR_HANDLE = Shader.PropertyToID("_GlobalDirectionalLightVector");
		cGLOBAL_DIRECTIONAL_LIGHT_COLOR_HANDLE = Shader.PropertyToID("_GlobalDirectionalLightColor");
	}

	void Update()
	{
		lightCount = allLights.Count;

		// The first manager to update claims the static slot, and any other manager destroys its
		// own GameObject at once.
		if (instance == null) {
			instance = this;
		}

		if (instance == this) {
			UpdateGlobalShaderConstants();
		} else {
			DestroyImmediate(gameObject);
		}
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	void UpdateGlobalShaderConstants()
	{
		var mainLight = GetMainDirectionalLight();
		// Transforming Vector3.back gives the reverse of the light's forward, pointing toward the
		// light; with no directional light the vector is up and the color black.
		Vector4 lightVector = mainLight != null ? mainLight.transform.TransformDirection(Vector3.back) : Vector3.up;
		var lightColor = mainLight != null ? mainLight.color.linear * mainLight.intensity : Color.black;

		Shader.SetGlobalVector(cGLOBAL_DIRECTIONAL_LIGHT_VECTOR_HANDLE, lightVector);
		Shader.SetGlobalColor(cGLOBAL_DIRECTIONAL_LIGHT_COLOR_HANDLE, lightColor);

		// Reset local light colors, positions should not matter with colors being full of 0
		Shader.SetGlobalMatrix(cLOCAL_LIGHT_COLORS_HANDLE, Matrix4x4.zero);
	}

	void UpdateLocalShaderConstants(Renderer renderer, Vector3 position)
	{
		if (renderer == null) {
			return;
		}

		var localLights = allLights
			.Where(l => l.type == LightType.Point)
			.Where(l => (l.transform.position - position).magnitude <= l.range + renderer.bounds.size.magnitude)
			.Take(4)
			.ToList();

		Matrix4x4 positionsMat = Matrix4x4.zero;
		Matrix4x4 colorsMat = Matrix4x4.zero;

		for (int i = 0; i < localLights.Count; i++) {
			var light = localLights[i];
			Vector3 pos = light.transform.position;
			// Row i holds position in xyz and range in w; unused rows stay zero, and their zero
			// colors add no light.
			positionsMat.SetRow(i, new Vector4(pos.x, pos.y, pos.z, light.range));
			colorsMat.SetRow(i, light.color.linear * light.intensity);
		}

		// Fix for particle systems
		if (renderer.GetComponent<ParticleSystem>() != null)
		{
			// Sets the shared material, so every renderer using it sees these lights.
			renderer.sharedMaterial.SetMatrix(cLOCAL_LIGHT_POSITIONS_HANDLE, positionsMat);
			renderer.sharedMaterial.SetMatrix(cLOCAL_LIGHT_COLORS_HANDLE, colorsMat);
		}
		else
		{
			tempProperties.Clear();

			tempProperties.AddMatrix(cLOCAL_LIGHT_POSITIONS_HANDLE, positionsMat);
			tempProperties.AddMatrix(cLOCAL_LIGHT_COLORS_HANDLE, colorsMat);
			renderer.SetPropertyBlock(tempProperties);
		}
	}

	Color GetMainDirectionalLightColorInternal()
	{
		var mainLight = GetMainDirectionalLight();
		Color lightColor = mainLight != null ? mainLight.color.linear * mainLight.intensity : Color.black;
		return lightColor;
	}

	Light GetMainDirectionalLight()
	{
		return allLights.Where(l => l.type == LightType.Directional).FirstOrDefault();
	}

	void AddLightInternal(Light light)
	{
		allLights.Add(light);
	}

	void RemoveLightInternal(Light light)
	{
		allLights.Remove(light);
	}

	// Public API
	public static void AddLight(Light light)
	{
		CheckInstance();
		instance.AddLightInternal(light);
	}

	public static void RemoveLight(Light light)
	{
		CheckInstance();
		instance.RemoveLightInternal(light);
	}

	public static void UpdateShaderConstants(Renderer renderer, Vector3 position)
	{
		CheckInstance();
		instance.UpdateLocalShaderConstants(renderer, position);
	}

	public static Color GetMainDirectionalLightColor()
	{
		CheckInstance();
		return instance.GetMainDirectionalLightColorInternal();
	}

	static void CheckInstance()
	{
		if (instance == null) {
			// DontSave keeps this generated object out of saved scenes.
			var go = new GameObject("LightManager") { hideFlags = HideFlags.DontSave };
			instance = go.AddComponent<LightManager>();
		}
	}
}
