/*
 * Rotates the object from yaw, pitch and roll curves sampled at the time of day, taken from the
 * active IxretecLighting or from manualTimeOfDay when ignoreGameTime is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TimeOfDayRotation : MonoBehaviour
{
	public bool ignoreGameTime = false;
	public AnimationCurve yaw = new AnimationCurve();
	public AnimationCurve pitch = new AnimationCurve();
	public AnimationCurve roll = new AnimationCurve();
	[Range(0.0f, 2.0f)]
	public float manualTimeOfDay = 0.5f;

	public void OnEnable()
	{
		Update();
	}

	public void Update()
	{	
		float time = ignoreGameTime ? Mathf.Repeat(manualTimeOfDay, 1.0f) : IxretecLighting.GetTimeOfDay();
		
		Quaternion	oldRotation = transform.rotation;
		Vector3		oldDirection = oldRotation * Vector3.forward;
		
		// Curve values are fractions: pitch is scaled to 90 degrees, and yaw and roll to 360, so a
		// yaw of 0.5 gives 180 degrees.
		Vector3	rotationEuler = new Vector3(pitch.Evaluate(time) * 90.0f, yaw.Evaluate(time) * 360.0f, roll.Evaluate(time) * 360.0f);
        Quaternion newRotation = Quaternion.Euler(rotationEuler);
        Vector3 newDirection = newRotation * Vector3.forward;
		
		// Only the forward direction is compared, so a change in roll alone does not update the
		// rotation; the threshold is a direction change of about 0.01.
		if ((newDirection - oldDirection).sqrMagnitude > 0.0001f)
		{
			transform.rotation = newRotation;
		}
	}
}
