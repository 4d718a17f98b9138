// Stand-in for the Unity engine's UnityEngine.UI.Slider. The value is kept within minValue..maxValue (whole
// numbers when asked); a change calls the onValueChanged listeners with the new value.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		public SliderEvent onValueChanged = new SliderEvent();

		private float m_MinValue;
		private float m_MaxValue = 1;
		private bool m_WholeNumbers;
		private float m_Value;

		public float minValue
		{
			get { return m_MinValue; }
			set { m_MinValue = value; Set(m_Value); }
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set { m_MaxValue = value; Set(m_Value); }
		}

		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set { m_WholeNumbers = value; Set(m_Value); }
		}

		public float value
		{
			get { return m_Value; }
			set { Set(value); }
		}

		private void Set(float input)
		{
			float clamped = System.Math.Max(m_MinValue, System.Math.Min(m_MaxValue, input));
			if (m_WholeNumbers)
				clamped = (float)System.Math.Round(clamped);
			if (clamped == m_Value)
				return;
			m_Value = clamped;
			onValueChanged.Invoke(m_Value);
		}
	}
}
