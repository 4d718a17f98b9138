// Stand-in for the Unity engine's UnityEngine.UI.Graphic, the base of the drawn uGUI components: colour and
// material as set (the material is a default UI one until set, never null); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		private static Material s_DefaultMaterial;
		private Material m_Material;

		public virtual Color color { get; set; } = Color.white;

		public static Material defaultGraphicMaterial
		{
			get
			{
				if (s_DefaultMaterial == null)
					s_DefaultMaterial = new Material(Shader.Find("UI/Default"));
				return s_DefaultMaterial;
			}
		}

		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
			set { m_Material = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}
}
