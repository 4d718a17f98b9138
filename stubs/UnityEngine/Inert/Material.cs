// Stand-in for the Unity engine's Material. Nothing is drawn: the shader, render queue and every
// property set on it are kept and read back. Colour properties never set read as white, as shaders default them.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every property sits in one table keyed by the id from Shader.PropertyToID, so the string and
	/// id forms of a setter reach the same entry, and a later Set of any type replaces the earlier
	/// one. Unlike the engine, a value reads back only through the getter of its own type.
	/// </summary>
	public class Material : Object
	{
		private readonly Dictionary<int, object> m_Properties = new Dictionary<int, object>();
		private int m_RenderQueue = -1;

		public Shader shader { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : string.Empty;
		}

		internal Material() : this((Shader)null) { }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_RenderQueue = source.m_RenderQueue;
			foreach (KeyValuePair<int, object> property in source.m_Properties)
				m_Properties[property.Key] = property.Value;
		}

		// -1 (the default) means "the shader's queue": geometry, 2000.
		public int renderQueue
		{
			get { return m_RenderQueue < 0 ? 2000 : m_RenderQueue; }
			set { m_RenderQueue = value; }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetFloat(string name, float value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int nameID, float value) { m_Properties[nameID] = value; }
		public float GetFloat(string name) { return Get<float>(Shader.PropertyToID(name)); }
		public float GetFloat(int nameID) { return Get<float>(nameID); }

		public void SetInt(string name, int value) { SetFloat(name, value); }
		public int GetInt(string name) { return (int)GetFloat(name); }

		public void SetColor(string name, Color value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetColor(int nameID, Color value) { m_Properties[nameID] = value; }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		public Color GetColor(int nameID)
		{
			object value;
			return m_Properties.TryGetValue(nameID, out value) && value is Color ? (Color)value : Color.white;
		}

		public void SetVector(string name, Vector4 value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetVector(int nameID, Vector4 value) { m_Properties[nameID] = value; }
		/// <summary>
		/// A colour set here gives Vector4.zero from GetVector, and a vector gives white from
		/// GetColor, whereas Unity stores colours and vectors alike, so either getter reads back
		/// the other.
		/// </summary>
		public Vector4 GetVector(string name) { return Get<Vector4>(Shader.PropertyToID(name)); }

		public void SetMatrix(string name, Matrix4x4 value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetMatrix(int nameID, Matrix4x4 value) { m_Properties[nameID] = value; }

		public void SetTexture(string name, Texture value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetTexture(int nameID, Texture value) { m_Properties[nameID] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name)); }

		// Scale and offset are kept as the shader sees them, in one "<name>_ST" vector (scale xy, offset zw).
		public void SetTextureScale(string name, Vector2 value)
		{
			Vector4 st = GetTextureST(name);
			SetVector(name + "_ST", new Vector4(value.x, value.y, st.z, st.w));
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			Vector4 st = GetTextureST(name);
			SetVector(name + "_ST", new Vector4(st.x, st.y, value.x, value.y));
		}

		private Vector4 GetTextureST(string name)
		{
			object value;
			return m_Properties.TryGetValue(Shader.PropertyToID(name + "_ST"), out value) ? (Vector4)value : new Vector4(1, 1, 0, 0);
		}

		private T Get<T>(int nameID)
		{
			object value;
			return m_Properties.TryGetValue(nameID, out value) && value is T ? (T)value : default(T);
		}
	}
}
