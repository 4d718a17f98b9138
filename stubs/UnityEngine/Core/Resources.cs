// Stand-in for the Unity engine's UnityEngine.Resources. Text assets are the files under the game's Resources
// folder (OffworldInterfaces/Resources, copied beside the build: AppContext.BaseDirectory/Resources;
// Resources.RootPath sets another), looked up by path without extension. Other asset types (prefabs, sprites,
// materials, fonts, audio, scriptable objects, components on prefabs) are blank placeholders of the requested
// type, one per path; LoadAll gives one placeholder per file in the folder, named after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();
		static string sRootPath;

		public static string RootPath
		{
			get { return sRootPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { sRootPath = value; }
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(RootPath, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			string stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string loose = null;
			foreach (string file in Directory.GetFiles(dir))
			{
				if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
				string fileStem = Path.GetFileNameWithoutExtension(file);
				if (fileStem == stem) return file;
				if (loose == null && string.Equals(fileStem, stem, StringComparison.OrdinalIgnoreCase)) loose = file;
			}
			return loose;
		}

		/// <summary>
		/// An untyped load gives a TextAsset of the raw bytes whenever a file of that name exists,
		/// even an image or another non-text file. Without such a file it gives a blank GameObject
		/// placeholder, where Unity returns null for a path with nothing in it.
		/// </summary>
		public static Object Load(string path)
		{
			return FindFile(path) != null ? Load(path, typeof(TextAsset)) : Load(path, typeof(GameObject));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + "|" + path;
			Object cached;
			if (sLoaded.TryGetValue(key, out cached) && Object.IsAlive(cached)) return cached;
			string stem = Path.GetFileName(path);
			Object asset;
			if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
			{
				string file = FindFile(path);
				if (file == null) return null;
				asset = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			}
			else asset = Placeholder(systemTypeInstance, stem);
			if (asset != null) sLoaded[key] = asset;
			return asset;
		}

		static Object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject)) return EngineLoop.CreatePrefab(name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract) return null;
				GameObject prefab = EngineLoop.CreatePrefab(name);
				return prefab.AddComponent(type);
			}
			if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			string dir = Path.Combine(RootPath, path.Replace('\\', '/'));
			if (Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
					T asset = Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file), typeof(T)) as T;
					if (asset != null) found.Add(asset);
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<Object> all = Object.FindLive(typeof(T), true);
			T[] result = new T[all.Count];
			for (int i = 0; i < all.Count; i++) result[i] = (T)all[i];
			return result;
		}

		/// <summary>
		/// This does nothing and returns nothing here, where Unity unloads assets that are no
		/// longer referenced and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
