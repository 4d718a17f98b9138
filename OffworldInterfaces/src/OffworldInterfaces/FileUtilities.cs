using System.IO;
using UnityEngine;

namespace OffworldInterfaces
{
	/// <summary>
	/// Path helpers. Paths the game builds use '/' as the directory separator.
	/// </summary>
	public static class FileUtilities
	{
		public static string ConvertDirectorySlashes(string path)
		{
			return path.Replace('\\', '/');
		}

		public static string GetDirectoryPath(string path)
		{
			return ConvertDirectorySlashes(Path.GetDirectoryName(path) ?? string.Empty);
		}

		// An absolute path inside the project's Assets folder (Application.dataPath) as a
		// project-relative "Assets/..." path.
		public static string GetUnityPathFromAbsolutePath(string path)
		{
			string dataPath = ConvertDirectorySlashes(Application.dataPath);
			path = ConvertDirectorySlashes(path);
			return path.StartsWith(dataPath) ? "Assets" + path.Substring(dataPath.Length) : path;
		}

		// Creates the folder the file goes into.
		public static void ValidateDirectoryExists(string filename)
		{
			string directory = Path.GetDirectoryName(filename);
			if (!string.IsNullOrEmpty(directory))
			{
				Directory.CreateDirectory(directory);
			}
		}
	}
}
