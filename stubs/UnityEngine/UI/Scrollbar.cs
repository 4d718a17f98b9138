// Stand-in for the Unity engine's UnityEngine.UI.Scrollbar: position and handle size (both 0..1), as set.
namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		private float m_Value;
		private float m_Size = 0.2f;

		public float value
		{
			get { return m_Value; }
			set { m_Value = Clamp01(value); }
		}

		public float size
		{
			get { return m_Size; }
			set { m_Size = Clamp01(value); }
		}

		private static float Clamp01(float value)
		{
			return value < 0 ? 0 : (value > 1 ? 1 : value);
		}
	}
}
