/*
 * Inspector-tuned rendering settings read through AppMain.gApp.GameRenderer.RenderingProperties;
 * the Range attributes limit only the inspector sliders, not values set from code.
 */
using UnityEngine;

public class RenderingProperties : MonoBehaviour {
  [Range(0, 1)]
  public float borderAlpha = 1f;

  [Range(0, 1)]
  public float externalAdjacentOffset = 0.52f;
  [Range(0, 1)]
  public float internalAdjacentOffset = 0.48f;
  [Range(0, 16)]
  public float splineTangentLength = 8f;

  public float trackTangentLength = 8f;

  public bool printAnimData;
  public bool updateShippingContainers = true;
  public bool changeAnimStates = true;
  // determines if we render the spline or not.
  public bool tracksGenerateGeometry = true;

  public bool tracksTestBoolean = false;
  public bool showAnimationNames;

  public PathingNoise unitPathingNoise;

  /// <summary>
  /// Assigned as hideMaterial on each BuildingVisibilityController added by MRenderManager.
  /// </summary>
  public Material defaultBlueprintMaterial;
}
