// Stand-in for the Unity engine's MaterialPropertyBlock: per-renderer property overrides, kept and read back
// (the Add* forms are the older names of Set*).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each Set or Add call writes one entry in a table keyed by the id from Shader.PropertyToID,
	/// replacing any earlier value under that id whatever its type; CopyTo empties the other
	/// block's table before filling it.
	/// </summary>
	public sealed class MaterialPropertyBlock
	{
		private readonly Dictionary<int, object> m_Properties = new Dictionary<int, object>();

		public bool isEmpty
		{
			get { return m_Properties.Count == 0; }
		}

		public void Clear() { m_Properties.Clear(); }

		public void SetFloat(string name, float value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int nameID, float value) { m_Properties[nameID] = value; }
		public void AddFloat(string name, float value) { SetFloat(name, value); }
		public void AddFloat(int nameID, float value) { SetFloat(nameID, value); }
		public float GetFloat(string name) { return Get<float>(Shader.PropertyToID(name)); }
		public float GetFloat(int nameID) { return Get<float>(nameID); }

		public void SetColor(string name, Color value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetColor(int nameID, Color value) { m_Properties[nameID] = value; }
		public void AddColor(string name, Color value) { SetColor(name, value); }
		public void AddColor(int nameID, Color value) { SetColor(nameID, value); }

		public void SetVector(string name, Vector4 value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetVector(int nameID, Vector4 value) { m_Properties[nameID] = value; }
		// A colour set on the block reads back as a vector too, as in the engine.
		public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
		public Vector4 GetVector(int nameID)
		{
			object value;
			if (!m_Properties.TryGetValue(nameID, out value))
				return Vector4.zero;
			return value is Color ? (Vector4)(Color)value : (Vector4)value;
		}

		public void SetMatrix(string name, Matrix4x4 value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetMatrix(int nameID, Matrix4x4 value) { m_Properties[nameID] = value; }
		public void AddMatrix(string name, Matrix4x4 value) { SetMatrix(name, value); }
		public void AddMatrix(int nameID, Matrix4x4 value) { SetMatrix(nameID, value); }

		public void SetTexture(string name, Texture value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetTexture(int nameID, Texture value) { m_Properties[nameID] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name)); }

		// Copies every value of this block into another (Renderer keeps its own copy).
		internal void CopyTo(MaterialPropertyBlock other)
		{
			other.m_Properties.Clear();
			foreach (KeyValuePair<int, object> property in m_Properties)
				other.m_Properties[property.Key] = property.Value;
		}

		private T Get<T>(int nameID)
		{
			object value;
			return m_Properties.TryGetValue(nameID, out value) && value is T ? (T)value : default(T);
		}
	}
}
