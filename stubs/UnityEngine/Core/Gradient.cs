// Stand-in for the Unity engine's UnityEngine.Gradient: colour keys and alpha keys (white, opaque: nothing in the
// project sets them), each blended linearly between the keys around the time and clamped outside them.
using System;

namespace UnityEngine
{
	[Serializable]
	public class Gradient
	{
		GradientColorKey[] mColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] mAlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public Color Evaluate(float time)
		{
			Color c = Color.white;
			int n = mColorKeys.Length;
			if (n > 0)
			{
				if (time <= mColorKeys[0].time) c = mColorKeys[0].color;
				else if (time >= mColorKeys[n - 1].time) c = mColorKeys[n - 1].color;
				else
				{
					int i = 1;
					while (mColorKeys[i].time < time) i++;
					GradientColorKey a = mColorKeys[i - 1], b = mColorKeys[i];
					c = Color.Lerp(a.color, b.color, Mathf.InverseLerp(a.time, b.time, time));
				}
			}
			float alpha = 1f;
			int m = mAlphaKeys.Length;
			if (m > 0)
			{
				if (time <= mAlphaKeys[0].time) alpha = mAlphaKeys[0].alpha;
				else if (time >= mAlphaKeys[m - 1].time) alpha = mAlphaKeys[m - 1].alpha;
				else
				{
					int i = 1;
					while (mAlphaKeys[i].time < time) i++;
					GradientAlphaKey a = mAlphaKeys[i - 1], b = mAlphaKeys[i];
					alpha = Mathf.Lerp(a.alpha, b.alpha, Mathf.InverseLerp(a.time, b.time, time));
				}
			}
			c.a = alpha;
			return c;
		}
	}
}
