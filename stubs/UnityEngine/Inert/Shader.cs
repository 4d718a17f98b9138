// Stand-in for the Unity engine's Shader. Nothing is compiled or drawn: Find hands out one named Shader per
// name, PropertyToID is a stable name-to-number map, and the global values are kept as set.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		private static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();

		public static int PropertyToID(string name)
		{
			int id;
			if (!s_PropertyIds.TryGetValue(name, out id))
			{
				id = s_PropertyIds.Count + 1;
				s_PropertyIds.Add(name, id);
			}
			return id;
		}

		public static Shader Find(string name)
		{
			Shader shader;
			// A name not seen before gets a new Shader with that name, so Find never returns null
			// in this stub, unlike Unity, which returns null when no shader of that name exists.
			if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader();
				shader.name = name;
				s_Shaders[name] = shader;
			}
			return shader;
		}

		public static void SetGlobalFloat(string name, float value) { s_Globals[PropertyToID(name)] = value; }
		public static void SetGlobalInt(string name, int value) { s_Globals[PropertyToID(name)] = (float)value; }
		public static void SetGlobalColor(string name, Color value) { s_Globals[PropertyToID(name)] = value; }
		public static void SetGlobalColor(int nameID, Color value) { s_Globals[nameID] = value; }
		public static void SetGlobalVector(string name, Vector4 value) { s_Globals[PropertyToID(name)] = value; }
		public static void SetGlobalVector(int nameID, Vector4 value) { s_Globals[nameID] = value; }
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_Globals[PropertyToID(name)] = value; }
		public static void SetGlobalMatrix(int nameID, Matrix4x4 value) { s_Globals[nameID] = value; }
		public static void SetGlobalTexture(string name, Texture value) { s_Globals[PropertyToID(name)] = value; }

		private static T Get<T>(int nameID)
		{
			object value;
			return s_Globals.TryGetValue(nameID, out value) && value is T ? (T)value : default(T);
		}
	}
}
