// Stand-in for the Unity engine's Mesh: the vertex and index arrays are kept (copied in and out, as the
// engine does) and bounds and normals are worked out from them; nothing is uploaded or drawn.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector4[] m_Tangents = new Vector4[0];
		private Vector2[] m_Uv = new Vector2[0];
		private Color[] m_Colors = new Color[0];
		private int[] m_Triangles = new int[0];

		public Bounds bounds { get; set; }

		public int vertexCount
		{
			get { return m_Vertices.Length; }
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = Copy(value); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])m_Normals.Clone(); }
			set { m_Normals = Copy(value); }
		}

		public Vector4[] tangents
		{
			get { return (Vector4[])m_Tangents.Clone(); }
			set { m_Tangents = Copy(value); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = Copy(value); }
		}

		public Color[] colors
		{
			get { return (Color[])m_Colors.Clone(); }
			set { m_Colors = Copy(value); }
		}

		// Setting the indices refits the bounds, as in the engine.
		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set
			{
				m_Triangles = Copy(value);
				RecalculateBounds();
			}
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_Tangents = new Vector4[0];
			m_Uv = new Vector2[0];
			m_Colors = new Color[0];
			m_Triangles = new int[0];
			bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = m_Vertices[0];
			Vector3 max = m_Vertices[0];
			foreach (Vector3 v in m_Vertices)
			{
				min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
				max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Each vertex normal is the normalised sum of the (area-weighted) normals of the triangles that use it.
		public void RecalculateNormals()
		{
			Vector3[] sums = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				Vector3 e1 = m_Vertices[b] - m_Vertices[a];
				Vector3 e2 = m_Vertices[c] - m_Vertices[a];
				Vector3 face = new Vector3(e1.y * e2.z - e1.z * e2.y, e1.z * e2.x - e1.x * e2.z, e1.x * e2.y - e1.y * e2.x);
				sums[a] = sums[a] + face;
				sums[b] = sums[b] + face;
				sums[c] = sums[c] + face;
			}
			for (int i = 0; i < sums.Length; i++)
			{
				float length = (float)System.Math.Sqrt(sums[i].x * sums[i].x + sums[i].y * sums[i].y + sums[i].z * sums[i].z);
				sums[i] = length > 0 ? sums[i] / length : Vector3.zero;
			}
			m_Normals = sums;
		}

		private static T[] Copy<T>(T[] source)
		{
			return source == null ? new T[0] : (T[])source.Clone();
		}
	}
}
