/*
 * Registers the attached Light with LightManager while enabled and removes it when disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Light))]
public class LightTracker : MonoBehaviour
{
	void OnEnable()
	{
    LightManager.AddLight(GetComponent<Light>());
	}
	
	void OnDisable()
	{
    LightManager.RemoveLight(GetComponent<Light>());
	}
}
