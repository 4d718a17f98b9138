/*
 * Loads prefabs and materials from Resources by path and caches them per instance. It spawns
 * instances, using a magenta cube when a prefab is missing, and sets per-renderer shader colors
 * through material property blocks. The static color methods share one lazily created
 * MaterialPropertyBlock and the _TeamColor property ID, so each of them calls CheckStatics first.
 * Each color method reads a renderer's current block into the shared one before writing, so other
 * per-renderer overrides are kept. SpawnAsset goes through GetPrefab and then InstantiatePrefab,
 * and SpawnUIAsset adds a scale reset and a scalable component on top.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class MRenderManager {
  /// <summary>
  /// Cache keyed by Resources path, and entries stay until ResetPrefabs. A failed load is stored as
  /// null, so later calls return null without retrying or logging again.
  /// </summary>
  private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
  /// <summary>
  /// Material cache that ResetPrefabs does not clear; failed loads are cached as null here too.
  /// </summary>
  private Dictionary<string, Material> materials = new Dictionary<string, Material>();

  private static bool areStaticsInitialized = false;
  private static int cTEAM_COLOR_HANDLE;
  /// <summary>
  /// Scratch block reused by every color method; it is overwritten from each renderer before use,
  /// so it carries no state between renderers.
  /// </summary>
  private static MaterialPropertyBlock materialPropertyBlock;

  public MRenderManager() { }

  public void Update() { }

  // used after loading a level so that updated models are loaded when re-opening
  public void ResetPrefabs() {
    prefabs.Clear();
  }

  public Material GetMaterial(string materialPath) {
    if (!materials.ContainsKey(materialPath)) {
      Material material = Resources.Load<Material>(materialPath);
      if (material == null) {
        Debug.LogError("GetMaterial() failed to load " + materialPath);
      }

      materials.Add(materialPath, material);
    }

    return materials[materialPath];
  }

  public GameObject GetPrefab(string prefabName) {
    if (!prefabs.ContainsKey(prefabName)) {
      GameObject prefab = null;
      // An exception is logged and null is still cached and returned; InstantiatePrefab turns a
      // null prefab into the placeholder cube.
      try {
        prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null) {
          Debug.LogError("GetPrefab() failed to load " + prefabName);
        }
      } catch (Exception ex) {
        Debug.LogError("GetPrefab() failed to load " + prefabName);
        Debug.LogError(ex);
      }
      prefabs.Add(prefabName, prefab);
    }
    return prefabs[prefabName];
  }

  public GameObject SpawnAsset(string prefabName, Vector3 position, GameObject parent = null) {
    GameObject prefab = GetPrefab(prefabName);
    OffworldInterfaces.MAssert.NotNull(prefab, "Missing prefab: " + prefabName);
    GameObject go = InstantiatePrefab(prefab, position, parent);
    return go;
  }

  public GameObject SpawnUIAsset(string prefabName, GameObject parent = null) {
    // The instance starts at the parent's world position, or the origin without a parent. Scale is
    // reset afterwards because SetParent with worldPositionStays can change the local scale to
    // keep the world scale.
    GameObject go = SpawnAsset(prefabName, parent != null ? parent.transform.position : Vector3.zero, parent);
    if (go != null) {
      go.transform.localScale = Vector3.one;
      IxretecUI.AddScalableComponent(go);
    }
    return go;
  }

  /// <summary>
  /// One-time setup of the shared property ID and block, run on the first color or instantiate
  /// call.
  /// </summary>
  private static void CheckStatics() {
    if ( !areStaticsInitialized) {
      cTEAM_COLOR_HANDLE = Shader.PropertyToID("_TeamColor");
      materialPropertyBlock = new MaterialPropertyBlock();
      areStaticsInitialized = true;
    }
  }

  public static GameObject InstantiatePrefab(GameObject prefab, Vector3 position, GameObject parent) {
    CheckStatics();
    GameObject go = null;
    if (prefab != null) {
      go = GameObject.Instantiate(prefab);
      // Copies the prefab name so the instance does not carry Unity's (Clone) suffix.
      go.name = prefab.name;
    } else {
      // use placeholder
      go = GameObject.CreatePrimitive(PrimitiveType.Cube);
      go.transform.localScale = Vector3.one * 3;
      go.GetComponent<Renderer>().material.color = Color.magenta;
      go.name = "Missing_Prefab";
    }
    go.transform.position = position;
    if (parent != null) {
      // Passing true keeps the world position just set instead of treating it as local to the
      // parent.
      go.transform.SetParent(parent.transform, true);
    }
    return go;
  }

  public static void SetColorTints(GameObject asset, Color[] colors) {
    CheckStatics();
    if (asset == null || colors == null) {
      return;
    }
    List<Renderer> renderers =
      RenderUtilities.GetAllChildren(asset)
      .Select(go => go.GetComponent<Renderer>())
      .Where(r => r != null)
      .ToList();
    foreach (Renderer renderer in renderers) {
      renderer.GetPropertyBlock(materialPropertyBlock);
      for (int i = 0; i < colors.Length; i++) {
        // Tint slots are 1-based: colors of length 2 set _TintColor1 and _TintColor2, and any
        // further shader slots keep their values.
        materialPropertyBlock.SetColor("_TintColor" + (i + 1), colors[i]);
      }
      renderer.SetPropertyBlock(materialPropertyBlock);
    }
  }

  public static void SetTeamColor(GameObject asset, OffworldInterfaces.PlayerType owner) {
    CheckStatics();
    if (asset == null) {
      return;
    }
    // With no owner the asset keeps whatever team color it already has.
    if ( owner == OffworldInterfaces.PlayerType.NONE) {
      return;
    }
    AppMain global = AppMain.gApp;
    OffworldInterfaces.ColorType colorType = global.gameClient().playerClient(owner).getColorType();
    Color color = global.playerColors().GetTileColor(colorType);
    SetTeamColor(asset, color);
  }

  public static void SetTeamColor(GameObject asset, Color color) {
    CheckStatics();
    if (asset == null) {
      return;
    }
    List<Renderer> renderers =
      RenderUtilities.GetAllChildren(asset)
      .Select(go => go.GetComponent<Renderer>())
      .Where(r => r != null)
      .ToList();
    foreach (Renderer renderer in renderers) {
      renderer.GetPropertyBlock(materialPropertyBlock);
      materialPropertyBlock.SetColor(cTEAM_COLOR_HANDLE, color);
      renderer.SetPropertyBlock(materialPropertyBlock);
    }
  }

  public static void CopyTeamColor(GameObject source, GameObject destination) {
    CheckStatics();
    if (source == null || destination == null) {
      return;
    }
    var renderers = source.GetComponentsInChildren<Renderer>().Where(r => r != null);
    foreach (Renderer renderer in renderers) {
      renderer.GetPropertyBlock(materialPropertyBlock);
      Vector4 teamColor = materialPropertyBlock.GetVector(cTEAM_COLOR_HANDLE);
      // A zero vector counts as no team color set. The first renderer with a non-zero value is
      // copied to every renderer under destination, and the remaining renderers are not checked.
      if (teamColor != Vector4.zero) {
        SetTeamColor(destination, (Color)teamColor);
        break;
      }
    }
  }

  public static void SetTeamColorAlpha(Renderer renderer, float alpha) {
    CheckStatics();
    if (renderer == null) {
      return;
    }
    renderer.GetPropertyBlock(materialPropertyBlock);
    Vector4 teamColor = materialPropertyBlock.GetVector(cTEAM_COLOR_HANDLE);
    // Only renderers that already have a team color get the new alpha; with no color set, the
    // block is not written back.
    if (teamColor != Vector4.zero) {
      teamColor.w = alpha;
      materialPropertyBlock.SetVector(cTEAM_COLOR_HANDLE, teamColor);
      renderer.SetPropertyBlock(materialPropertyBlock);
    }
  }

  public static void AddBuildingVisibilityController(GameObject source) {
    if (source == null) {
      return;
    }
    List<GameObject> childrenGameObjects = RenderUtilities.GetAllChildren(source);
    for (int i = 0; i < childrenGameObjects.Count; i++) {
      GameObject go = childrenGameObjects[i];
      // Skipping objects that already have the controller lets this run more than once without
      // stacking duplicate components.
      if (go.GetComponent<Renderer>() != null && go.GetComponent<BuildingVisibilityController>() == null) {
        BuildingVisibilityController buildingVisibilityController = go.AddComponent<BuildingVisibilityController>();
        buildingVisibilityController.hideMaterial = AppMain.gApp.GameRenderer.RenderingProperties.defaultBlueprintMaterial;
      }
    }
  }

  public static void AddTeamColorController(GameObject source) {
    if (source == null) {
      return;
    }
    List<GameObject> childrenGameObjects = RenderUtilities.GetAllChildren(source);
    for (int i = 0; i < childrenGameObjects.Count; i++) {
      GameObject go = childrenGameObjects[i];
      if (go.GetComponent<Renderer>() != null && go.GetComponent<TeamColorController>() == null) {
        go.AddComponent<TeamColorController>();
      }
    }
  }

}
