/*
 * Steps the particle system by hand each frame, children included and without restart, using
 * unscaled time when asked so it keeps moving when game time is slowed or stopped.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class MParticleUpdater : MonoBehaviour 
{
	public bool useUnscaledTime = false;
	private ParticleSystem pSystem;
	public void OnEnable()
	{
		pSystem = gameObject.GetComponent<ParticleSystem>();
	}

	public void Update()
	{
		if(pSystem != null)
		{
			float delta = useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			pSystem.Simulate(delta, true, false);
		}
	}
}
