/*
 * Keeps a static list of enabled senders, and GlobalLightMultiplier multiplies each sender's own
 * factor together.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SolarFlareSender : MonoBehaviour
{
	static List<SolarFlareSender> senders = new List<SolarFlareSender>();

	public AnimationCurve lightMultiplier = new AnimationCurve(new [] { new Keyframe(0, 1), new Keyframe(1, 1) });
	[Range(0f, 1f)]
	public float lightMultiplierPercentage = 1f;

	public static float GlobalLightMultiplier
	{
		get 
		{
			return senders.Select(s => s.GetLightMultiplier()).Product();
		}
	}

	public void OnEnable()
	{
		senders.Add(this);
	}

	public void OnDisable()
	{
		senders.Remove(this);
	}

	public float GetLightMultiplier()
	{
		float timeOfDay = IxretecLighting.GetTimeOfDay();
		
		float multiplier = lightMultiplier.Evaluate(timeOfDay);
		// The percentage blends from no effect to the full curve: a curve value of 0.4 at 50%
		// gives 0.7, and at 0% the result is always 1.
		multiplier = Mathf.Lerp(1f, multiplier, lightMultiplierPercentage);
		return multiplier;
	}
}
