/*
 * Starts or stops the particle system on this object as an emission curve rises above zero or
 * falls to it. The curve is sampled at the game's time of day or at a wrapped manual value, and
 * the check also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MParticleTimeOfDay : MonoBehaviour 
{
	public bool ignoreGameTime = false;
	public AnimationCurve particleEmission = new AnimationCurve();
	[Range(0.0f, 2.0f)]
	public float manualTimeOfDay = 0.5f;

	public void Update()
	{
		float timeOfDay = ignoreGameTime ? Mathf.Repeat(manualTimeOfDay, 1.0f) : IxretecLighting.GetTimeOfDay();
		float particleValue = particleEmission.Evaluate(timeOfDay);
		ParticleSystem system = gameObject.GetComponent<ParticleSystem>();
		if (system != null)
		{
			if (!system.IsAlive() && particleValue > 0)
			{
				system.Play();
			}
			else if (system.IsAlive() && particleValue <= 0)
			{
				system.Stop();
			}
		}
	}
}
