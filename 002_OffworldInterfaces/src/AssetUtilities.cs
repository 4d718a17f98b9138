using System;
using UnityEngine;

/// <summary>
/// The editor's asset operations used by the in-editor tools (saving colour tables and generated
/// meshes as project assets, selection, source-control checkout).
/// </summary>
public static class AssetUtilities
{
    const string MANAGERS_ISSUE = "The application's managers and the networking layer";

    public static string GetAssetPath(TextAsset asset) { throw new NotImplementedException(MANAGERS_ISSUE); }
    public static void CheckOutAsset(TextAsset asset) { throw new NotImplementedException(MANAGERS_ISSUE); }
    public static void CreateAsset(Mesh mesh, string path) { throw new NotImplementedException(MANAGERS_ISSUE); }
    public static void SaveAssets() { throw new NotImplementedException(MANAGERS_ISSUE); }
    public static void SetDirty(UnityEngine.Object target) { throw new NotImplementedException(MANAGERS_ISSUE); }
    public static GameObject GetSelectedObject() { throw new NotImplementedException(MANAGERS_ISSUE); }
    public static void ShowErrorDialog(string title, string message, string ok) { throw new NotImplementedException(MANAGERS_ISSUE); }
}
