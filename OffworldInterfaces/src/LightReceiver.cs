/*
 * Gives the particle system's renderer its own copy of particleMaterial while enabled and restores
 * the shared material on disable; OnValidate rebuilds the copy after inspector edits. Each frame,
 * LightManager updates this renderer's lighting constants for the object's position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightReceiver : MonoBehaviour
{
  public Material particleMaterial;

	private bool				shouldDestroyMaterial = false;

  void OnEnable()
  {
    if (GetComponent<ParticleSystem>() != null && particleMaterial != null)
    {
      Material material = new Material(particleMaterial);
      // DontSave keeps the runtime copy out of saved scenes.
      material.hideFlags = HideFlags.DontSave;
      GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial = material;

			shouldDestroyMaterial = true;
    }
  }

  void OnDisable()
  {
    if (GetComponent<ParticleSystem>() != null && shouldDestroyMaterial)
    {
      GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial = particleMaterial;

			shouldDestroyMaterial = false;
    }
  }

  void OnValidate()
  {
    OnDisable();
    OnEnable();
  }

  void Update()
  {
    LightManager.UpdateShaderConstants(GetComponent<Renderer>(), transform.position);
  }
}
