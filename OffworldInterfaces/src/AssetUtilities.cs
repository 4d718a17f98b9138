using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The editor's asset operations used by the in-editor tools (saving colour tables and generated
/// meshes as project assets, selection, source-control checkout). In a player: text assets are
/// the files under the Resources folder, checking out makes the file writable, created meshes are
/// written (as Wavefront OBJ text) by SaveAssets under the data folder, the selection is the event
/// system's and dialogs go to the log.
/// </summary>
public static class AssetUtilities
{
    static Dictionary<string, Mesh> sCreatedMeshes = new Dictionary<string, Mesh>();
    static HashSet<UnityEngine.Object> sDirtyObjects = new HashSet<UnityEngine.Object>();

    // The file under the Resources folder the asset was read from ("" when there is none).
    public static string GetAssetPath(TextAsset asset)
    {
        if (asset == null || !Directory.Exists(Resources.RootPath))
        {
            return string.Empty;
        }
        foreach (string file in Directory.GetFiles(Resources.RootPath, "*", SearchOption.AllDirectories))
        {
            if (!file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) && Path.GetFileNameWithoutExtension(file) == asset.name)
            {
                return file.Replace('\\', '/');
            }
        }
        return string.Empty;
    }

    public static void CheckOutAsset(TextAsset asset)
    {
        string path = GetAssetPath(asset);
        if (path.Length > 0)
        {
            File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
        }
    }

    // path is project-relative ("Assets/..."); the file is written by SaveAssets.
    public static void CreateAsset(Mesh mesh, string path)
    {
        sCreatedMeshes[path] = mesh;
    }

    public static void SaveAssets()
    {
        foreach (KeyValuePair<string, Mesh> created in sCreatedMeshes)
        {
            string path = created.Key.StartsWith("Assets") ? Application.dataPath + created.Key.Substring("Assets".Length) : created.Key;
            OffworldInterfaces.FileUtilities.ValidateDirectoryExists(path);
            File.WriteAllText(path, MeshToObj(created.Value));
        }
        sCreatedMeshes.Clear();
        sDirtyObjects.Clear();
    }

    // Marks the object as changed, to be saved with the next SaveAssets.
    public static void SetDirty(UnityEngine.Object target)
    {
        sDirtyObjects.Add(target);
    }

    public static GameObject GetSelectedObject()
    {
        return EventSystem.current.currentSelectedGameObject;
    }

    public static void ShowErrorDialog(string title, string message, string ok)
    {
        Debug.LogError(title + ": " + message);
    }

    static string MeshToObj(Mesh mesh)
    {
        StringBuilder obj = new StringBuilder();
        obj.AppendLine("o " + mesh.name);
        foreach (Vector3 v in mesh.vertices)
        {
            obj.AppendLine(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}", v.x, v.y, v.z));
        }
        foreach (Vector2 uv in mesh.uv)
        {
            obj.AppendLine(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}", uv.x, uv.y));
        }
        int[] triangles = mesh.triangles;
        bool hasUV = mesh.uv.Length == mesh.vertexCount;
        for (int i = 0; i + 2 < triangles.Length; i += 3)
        {
            obj.Append("f");
            for (int j = 0; j < 3; j++)
            {
                int index = triangles[i + j] + 1;
                obj.Append(hasUV ? " " + index + "/" + index : " " + index);
            }
            obj.AppendLine();
        }
        return obj.ToString();
    }
}
