/*
 * Sets the Light's colour, intensity and shadow strength from curves sampled at the time of day,
 * which comes from the active IxretecLighting or from manualTimeOfDay when ignoreGameTime is set.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Light))]
public class TimeOfDayLight : MonoBehaviour
{
	public bool ignoreGameTime = false;
	public Gradient lightColor = new Gradient();
	public AnimationCurve lightIntensity = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
	public AnimationCurve lightShadowStrength = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
    public float lightBrightness = 1.0f;
	[Range(0.0f, 2.0f)]
	public float manualTimeOfDay = 0.5f;

	public void OnEnable()
	{
		Update();
	}
	
    public void Update()
    {
		// The manual value wraps into 0..1, so 1.25 samples the curves at 0.25.
		float time = ignoreGameTime ? Mathf.Repeat(manualTimeOfDay, 1.0f) : IxretecLighting.GetTimeOfDay();
		
		Color	color = lightColor.Evaluate(time);
		float 	intensity = lightIntensity.Evaluate(time) * lightBrightness;
		float	shadowStrength = lightShadowStrength.Evaluate(time);
		
		// Writes to the Light only when a value has changed, comparing floats approximately.
		if (color != GetComponent<Light>().color
			|| !Mathf.Approximately(intensity, GetComponent<Light>().intensity)
			|| !Mathf.Approximately(shadowStrength, GetComponent<Light>().shadowStrength))
		{
			GetComponent<Light>().color = color;
			GetComponent<Light>().intensity = intensity;
			GetComponent<Light>().shadowStrength = shadowStrength;
		}
    }
}
