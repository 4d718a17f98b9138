/*
 * Static helpers that take all they need from their arguments and keep no state. The hierarchy
 * helpers recurse over Transform children: FindChild stops at the first match, while
 * GetAllChildren collects a whole subtree in order, which FindAllMaterials then scans for
 * renderers. Every image-effect getter and setter passes one fixed name to GetEffect or SetEffect,
 * which match the camera's Behaviour components by part of their type name, so one name can reach
 * several components.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for the scene graph (children, ancestors, named nodes), materials, layers, and the
/// debug switches of the camera's image effects.
/// </summary>
public static class RenderUtilities
{
    // Depth-first search below root (root itself included) for a node with this name.
    public static Transform FindChild(Transform root, string name)
    {
        // A null root gives null, so a null argument from the GameObject overload ends the search
        // quietly.
        if (root == null)
        {
            return null;
        }
        if (root.name == name)
        {
            return root;
        }
        // Children are tried in index order and the first hit wins: if two nodes share the name,
        // the one in the earlier child's subtree is returned, even when it lies deeper.
        for (int i = 0; i < root.childCount; i++)
        {
            Transform found = FindChild(root.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static Transform FindChild(GameObject root, string name)
    {
        return (root == null) ? null : FindChild(root.transform, name);
    }

    public static Material[] FindAllMaterials(GameObject root)
    {
        List<Material> materials = new List<Material>();
        foreach (GameObject go in GetAllChildren(root))
        {
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer != null)
            {
                // Unity's Renderer.materials gives this renderer's own material instances, so
                // changing the returned materials affects only these objects.
                materials.AddRange(renderer.materials);
            }
        }
        return materials.ToArray();
    }

    // Destroys the object and clears the variable that held it.
    public static void Destroy(ref GameObject go)
    {
        if (go != null)
        {
            // Unity destroys the object at the end of the frame; setting the caller's variable to
            // null stops that variable from being used again in the meantime.
            Object.Destroy(go);
            go = null;
        }
    }

    public static int GetFirstLayer(LayerMask layerMask)
    {
        int mask = layerMask.value;
        // The lowest set bit wins: a mask holding layers 2 and 3 (value 12) gives 2.
        for (int layer = 0; layer < 32; layer++)
        {
            if ((mask & (1 << layer)) != 0)
            {
                return layer;
            }
        }
        // An empty mask also gives 0, the same result as a mask holding only layer 0.
        return 0;
    }

    // The object itself and everything below it, parents before their children.
    public static List<GameObject> GetAllChildren(GameObject root)
    {
        List<GameObject> result = new List<GameObject>();
        if (root != null)
        {
            // A null root gives an empty list, and FindAllMaterials then returns an empty array.
            AddAllChildren(root.transform, result);
        }
        return result;
    }

    static void AddAllChildren(Transform node, List<GameObject> result)
    {
        // Each node is added before its children are visited, which gives the parent-first order.
        result.Add(node.gameObject);
        for (int i = 0; i < node.childCount; i++)
        {
            AddAllChildren(node.GetChild(i), result);
        }
    }

    public static List<GameObject> GetImmediateChildren(GameObject parent)
    {
        List<GameObject> result = new List<GameObject>();
        // Unlike GetAllChildren, parent must not be null here; only direct children are listed, in
        // index order.
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            result.Add(parent.transform.GetChild(i).gameObject);
        }
        return result;
    }

    // Nearest parent first.
    public static List<GameObject> GetAncestors(GameObject go)
    {
        List<GameObject> result = new List<GameObject>();
        // The walk starts at the parent, so go itself is left out, and an object with no parent
        // gives an empty list.
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            result.Add(t.gameObject);
        }
        return result;
    }

    public static string GetRendererName()
    {
        return SystemInfo.graphicsDeviceName + " (" + SystemInfo.graphicsDeviceVersion + ")";
    }

    public static void LogSystemInfo()
    {
        Debug.Log("OS: " + SystemInfo.operatingSystem);
        Debug.Log("CPU: " + SystemInfo.processorType + " x" + SystemInfo.processorCount);
        Debug.Log("Memory: " + SystemInfo.systemMemorySize + " MB");
        Debug.Log("Graphics: " + GetRendererName() + ", " + SystemInfo.graphicsMemorySize + " MB");
    }

    // The image effects are the camera's components whose type name contains the effect's name (any case).
    static bool GetEffect(Camera camera, string typeName)
    {
        if (camera == null)
        {
            return false;
        }
        foreach (Behaviour effect in camera.GetComponents<Behaviour>())
        {
            // One enabled match is enough: with one disabled and one enabled matching component,
            // the result is true.
            if (effect.GetType().Name.IndexOf(typeName, System.StringComparison.OrdinalIgnoreCase) >= 0 && effect.enabled)
            {
                return true;
            }
        }
        return false;
    }

    static void SetEffect(Camera camera, string typeName, bool enable)
    {
        if (camera == null)
        {
            return;
        }
        foreach (Behaviour effect in camera.GetComponents<Behaviour>())
        {
            // Every matching component is switched, not only the first, so a name contained in
            // several type names turns all of them on or off together.
            if (effect.GetType().Name.IndexOf(typeName, System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                effect.enabled = enable;
            }
        }
    }

    public static bool GetBloom(Camera camera) { return GetEffect(camera, "Bloom"); }
    public static void SetBloom(Camera camera, bool enable) { SetEffect(camera, "Bloom", enable); }
    public static bool GetDepthOfField(Camera camera) { return GetEffect(camera, "DepthOfField"); }
    public static void SetDepthOfField(Camera camera, bool enable) { SetEffect(camera, "DepthOfField", enable); }
    public static bool GetVignette(Camera camera) { return GetEffect(camera, "Vignette"); }
    public static void SetVignette(Camera camera, bool enable) { SetEffect(camera, "Vignette", enable); }
    public static bool GetSSAA(Camera camera) { return GetEffect(camera, "SSAA"); }
    public static void SetSSAA(Camera camera, bool enable) { SetEffect(camera, "SSAA", enable); }
    public static bool GetSSAO(Camera camera) { return GetEffect(camera, "SSAO"); }
    public static void SetSSAO(Camera camera, bool enable) { SetEffect(camera, "SSAO", enable); }
    public static bool GetMotionBlur(Camera camera) { return GetEffect(camera, "MotionBlur"); }
    public static void SetMotionBlur(Camera camera, bool enable) { SetEffect(camera, "MotionBlur", enable); }
    public static bool GetToneMapping(Camera camera) { return GetEffect(camera, "ToneMapping"); }
    public static void SetToneMapping(Camera camera, bool enable) { SetEffect(camera, "ToneMapping", enable); }
    public static bool GetColorCorrection(Camera camera) { return GetEffect(camera, "ColorCorrection"); }
    public static void SetColorCorrection(Camera camera, bool enable) { SetEffect(camera, "ColorCorrection", enable); }
}
