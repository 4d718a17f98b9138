// Stand-in for the Unity engine's UnityEngine.UI.Image: the sprite and how it would be shown, as set.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public enum Type
		{
			Simple,
			Sliced,
			Tiled,
			Filled
		}

		private float m_FillAmount = 1;

		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public bool preserveAspect { get; set; }

		// Kept within 0..1, as in the engine.
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = value < 0 ? 0 : (value > 1 ? 1 : value); }
		}
	}
}
