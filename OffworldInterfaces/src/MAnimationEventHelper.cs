/*
 * Receives animation events from the Animator on this object to start and stop child particle
 * effects and to destroy the object. Start finds or adds an MAnimationController and subscribes
 * OnStateChanged. Effects started with a zero int parameter are recorded against the state they
 * began in. On the next state change, any recorded effect from a different state is stopped and
 * dropped.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class MAnimationEventHelper : MonoBehaviour
{
	private MAnimationController controller;
	/// <summary>
	/// Maps each running particle system to the animator state hash it started in; only effects
	/// meant to end with their state are stored.
	/// </summary>
	private Dictionary<ParticleSystem, int> particlesToStop = new Dictionary<ParticleSystem, int>();
	
	void Start()
	{
		controller = GetComponent<MAnimationController>();
		if(null == controller)
		{
			controller = gameObject.AddComponent<MAnimationController>();
		}
		
		controller.AddStateChangedListener(OnStateChanged);
	}
	
	public void StartEffect(AnimationEvent data)
	{
		Transform target = RenderUtilities.FindChild(transform, data.stringParameter);
		if(null == target || null == target.GetComponent<ParticleSystem>())
		{
			Debug.LogWarning("Failed to find effect " + data.stringParameter + " on " + gameObject.name);
			return;
		}
		target.GetComponent<ParticleSystem>().Play();
		// An int parameter of 0 ties the effect to the current state so a later state change stops
		// it; any other value leaves it running until StopEffect.
		if(0 == data.intParameter)
		{
			particlesToStop[target.GetComponent<ParticleSystem>()] = controller.GetCurrentStateHash();
		}
	}
	
	public void StopEffect(string effectName)
	{
		Transform target = RenderUtilities.FindChild(transform, effectName);
		if(null == target || null == target.GetComponent<ParticleSystem>())
		{
			Debug.LogWarning("Failed to find effect " + effectName + " on " + gameObject.name);
			return;
		}
		target.GetComponent<ParticleSystem>().Stop();
		particlesToStop.Remove(target.GetComponent<ParticleSystem>());
	}
	
	public void DestroySelf()
	{
		Object.Destroy(gameObject);
	}
	
	public void PlayAudio(string audioTag)
	{
		if(null == AppMain.gApp) {
			return;
		}
	}
	
	private void OnStateChanged(int oldStateHash, int newStateHash)
	{
		if(particlesToStop.Count > 0)
		{
			foreach(KeyValuePair<ParticleSystem, int> it in particlesToStop)
			{
				if(null != it.Key && it.Value != newStateHash)
				{
					it.Key.Stop();
				}
			}
			
			// Pruning happens after the loop because a dictionary cannot change while it is being
			// enumerated; entries whose system was destroyed are removed too.
			particlesToStop.RemoveAll(it => null == it.Key || it.Value != newStateHash);
		}
	}
	
	public static string GetHelpText()
	{
		string ret = "Available Functions:";
		ret += "\nStartEffect(string effectName)";
		ret += "\nStopEffect(string effectName)";
		ret += "\nPlayAudio(string audioTag)";
		ret += "\nSynchronizeAsset(GameObject prefab)";
		ret += "\nDetachSynchronizedAsset()";
		ret += "\nDestroySelf()";
		
		return ret;
	}
}
