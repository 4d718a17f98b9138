/*
 * Each frame, scales a time-of-day light's brightness by the product of every active flare sender.
 * The brightness seen on enable is kept as the base and is put back on disable.
 */
using UnityEngine;

public class SolarFlareReceiver : MonoBehaviour 
{
	public TimeOfDayLight timeOfDayLight;
	
	float originalBrightness = 1f;
	
	public void OnEnable()
	{
		if(null != timeOfDayLight)
		{
			originalBrightness = timeOfDayLight.lightBrightness;
		}
	}
	
	public void OnDisable()
	{
		if(null != timeOfDayLight)
		{
			timeOfDayLight.lightBrightness = originalBrightness;
		}
	}

	public void Update()
	{
		if(null != timeOfDayLight)
		{
			timeOfDayLight.lightBrightness = originalBrightness * SolarFlareSender.GlobalLightMultiplier;
		}
	}
}
