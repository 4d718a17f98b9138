// Stand-in for the Unity engine's Renderer. Nothing is drawn: the materials (made on first use, never null),
// the property block and the shadow settings are kept; bounds are those of the mesh beside it, in world space.
// This renderer's own material copies and its property block are run-time state kept outside the object, so
// Instantiate (which copies fields) gives the copy the materials as shared ones and no property block, as in
// the engine.
using System.Runtime.CompilerServices;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private static readonly ConditionalWeakTable<Renderer, Material[]> s_InstanceMaterials = new ConditionalWeakTable<Renderer, Material[]>();
		private static readonly ConditionalWeakTable<Renderer, MaterialPropertyBlock> s_PropertyBlocks = new ConditionalWeakTable<Renderer, MaterialPropertyBlock>();

		private Material[] m_SharedMaterials;

		public bool enabled { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial
		{
			get { return sharedMaterials[0]; }
			set
			{
				m_SharedMaterials = new Material[] { value };
				s_InstanceMaterials.Remove(this);
			}
		}

		public Material[] sharedMaterials
		{
			get
			{
				if (m_SharedMaterials == null || m_SharedMaterials.Length == 0)
					m_SharedMaterials = new Material[] { new Material(Shader.Find("Standard")) };
				for (int i = 0; i < m_SharedMaterials.Length; i++)
				{
					if (m_SharedMaterials[i] == null)
						m_SharedMaterials[i] = new Material(Shader.Find("Standard"));
				}
				return m_SharedMaterials;
			}
			set
			{
				m_SharedMaterials = value;
				s_InstanceMaterials.Remove(this);
			}
		}

		// The first read of material gives this renderer its own copy of the shared material, which then
		// becomes the shared one, as in the engine. Null entries are filled first (sharedMaterials).
		public Material material
		{
			get { return materials[0]; }
			set { materials = new Material[] { value }; }
		}

		public Material[] materials
		{
			get
			{
				Material[] shared = sharedMaterials;
				Material[] instances;
				if (!s_InstanceMaterials.TryGetValue(this, out instances))
				{
					instances = new Material[shared.Length];
					for (int i = 0; i < shared.Length; i++)
						instances[i] = new Material(shared[i]);
					m_SharedMaterials = instances;
					s_InstanceMaterials.AddOrUpdate(this, instances);
				}
				return instances;
			}
			set
			{
				// A material set here is this renderer's own already, so it is not copied again.
				m_SharedMaterials = value;
				s_InstanceMaterials.AddOrUpdate(this, sharedMaterials);
			}
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			MaterialPropertyBlock own = s_PropertyBlocks.GetValue(this, r => new MaterialPropertyBlock());
			if (properties == null)
				own.Clear();
			else
				properties.CopyTo(own);
		}

		public void GetPropertyBlock(MaterialPropertyBlock dest)
		{
			s_PropertyBlocks.GetValue(this, r => new MaterialPropertyBlock()).CopyTo(dest);
		}

		// The mesh's local box carried into world space by this object's transform (all eight corners).
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Bounds local = filter.sharedMesh.bounds;
				Vector3 min = local.center - local.size * 0.5f;
				Vector3 size = local.size;
				Vector3 worldMin = Vector3.zero, worldMax = Vector3.zero;
				for (int corner = 0; corner < 8; corner++)
				{
					Vector3 p = transform.TransformPoint(new Vector3(
						min.x + ((corner & 1) != 0 ? size.x : 0),
						min.y + ((corner & 2) != 0 ? size.y : 0),
						min.z + ((corner & 4) != 0 ? size.z : 0)));
					worldMin = corner == 0 ? p : new Vector3(System.Math.Min(worldMin.x, p.x), System.Math.Min(worldMin.y, p.y), System.Math.Min(worldMin.z, p.z));
					worldMax = corner == 0 ? p : new Vector3(System.Math.Max(worldMax.x, p.x), System.Math.Max(worldMax.y, p.y), System.Math.Max(worldMax.z, p.z));
				}
				return new Bounds((worldMin + worldMax) * 0.5f, worldMax - worldMin);
			}
		}
	}
}
