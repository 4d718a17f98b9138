/*
 * Describes a camera shot as an asset and blends MMainCamera's look-at point, rotation, zoom and
 * focal values between the camera's own state and the shot. BlendIn records the camera as the
 * start and the shot as the end. UpdateAnimation advances a smoothed blend, slides the end look-at
 * along the tracking offset, adds spin and vertical noise, and writes the results back to the
 * camera and the global fog offset. BlendOut runs the same blend backwards toward the camera's
 * targets, and IsFinishedBlendOut reports when the blend reaches zero.
 */
using UnityEngine;
using System;

[Serializable]
public class TrackingCameraProperties
{
  /// <summary>
  /// The end look-at point travels along this offset over the shot, taking its length divided by
  /// movementSpeed seconds.
  /// </summary>
  public Vector3 movementOffset = Vector3.zero;
  public float movementSpeed = 1.0f;
  public float movementEaseTime = 0.1f;
}

public class MMainCameraAnimation : ScriptableObject
{
  public Vector3 targetRotation = Vector3.zero;
  public Vector3 spinningRate = Vector3.zero;
  public Vector3 targetOffset = Vector3.zero;

  public Waveform targetYNoise = new Waveform();

  public float targetZoomDistance = 50.0f;
  public float targetFocalSize = 1.0f;
  public float targetFocalAperture = 9.0f;
  public float targetFogOffset = 0.0f;

  /// <summary>
  /// Set through TargetLookAt; reading it back through that property adds the offset and the noise.
  /// </summary>
  private Vector3 targetLookAt;

  public TrackingCameraProperties tracking = new TrackingCameraProperties();
  public float blendTime = 1.0f;

  private float blendPercentage = 0.0f;
  private float movePercentage = 0.0f;
  private float spinningTime = 0.0f;
  private float noiseTime = 0.0f;

  private Vector3 startLookAt;
  private Quaternion startRotation;
  private float startZoomDistance = 0.0f;
  private float startFocalSize = 0.0f;
  private float startFocalAperture = 0.0f;

  private Vector3 endLookAt;
  private Quaternion endRotation;
  private float endZoomDistance = 0.0f;
  private float endFocalSize = 0.0f;
  private float endFocalAperture = 0.0f;
  private bool blendingIn = true;

  private Vector3 TargetOffset
  {
    get
    {
      return targetOffset + Vector3.up * targetYNoise.Evaluate(noiseTime);
    }
  }
  public Vector3 TargetLookAt
  {
    get
    {
      return targetLookAt + TargetOffset;
    }
    set
    {
      targetLookAt = value;
    }
  }
  public Vector3 TargetLookAt2
  {
    get
    {
      return TargetLookAt + tracking.movementOffset;
    }
  }

  public void BlendIn(MMainCamera source)
  {
    blendPercentage = 0.0f;
    movePercentage = 0.0f;
    spinningTime = 0.0f;
    noiseTime = 0.0f;
    blendingIn = true;

    startLookAt = source.CurrentLookAt;
    startRotation = source.CurrentRotation;
    startZoomDistance = source.CurrentZoomDistance;
    startFocalSize = source.CurrentFocalSize;
    startFocalAperture = source.CurrentFocalAperture;

    endLookAt = TargetLookAt;
    endRotation = Quaternion.Euler(targetRotation);
    endZoomDistance = targetZoomDistance;
    endFocalSize = targetFocalSize;
    endFocalAperture = targetFocalAperture;
  }

  public void BlendOut(MMainCamera source)
  {
    // Acts only once the blend-in is exactly 1, so earlier calls have no effect. It moves the
    // camera's target look-at point to its current point and uses the camera's targets as the new
    // start. The current rotation becomes the new end. The reverse blend therefore eases from the
    // shot back to where input resumes.
    if (blendPercentage == 1.0)
    {
      spinningTime = 0.0f;
      endRotation = source.CurrentRotation;
      source.TargetLookAt = source.CurrentLookAt;
      startLookAt = source.TargetLookAt;
      startRotation = source.CalculateRotation(source.TargetZoomDistance);
      startZoomDistance = source.TargetZoomDistance;
      startFocalSize = source.TargetFocalSize;
      startFocalAperture = source.TargetFocalAperture;

      blendingIn = false;
    }
  }

  public void UpdateAnimation(MMainCamera source)
  {
    float timeStep = Time.deltaTime;

    // The blend moves 1/blendTime per frame-second: a blendTime of 0.5 takes 30 frames at 60 fps.
    // Epsilon guards against a zero blendTime, and the step uses scaled deltaTime.
    blendPercentage += (blendingIn ? 1 : -1) * (timeStep / Mathf.Max(blendTime, MathUtilities.cEPSILON));
    blendPercentage = Mathf.Clamp01(blendPercentage);

    float param = MathUtilities.SmoothStep(0.0f, 1.0f, blendPercentage);

    // Tracking time is the offset length divided by speed, so an offset of 10 at speed 2 takes 5
    // s. The ease portion is movementEaseTime as a fraction of that time, capped at half.
    float secondCenterTime = tracking.movementOffset.magnitude / Mathf.Max(tracking.movementSpeed, MathUtilities.cEPSILON);
    movePercentage += timeStep / Mathf.Max(secondCenterTime, MathUtilities.cEPSILON);
    movePercentage = Mathf.Clamp01(movePercentage);

    float easeTime = Mathf.Min(tracking.movementEaseTime / Mathf.Max(secondCenterTime, MathUtilities.cEPSILON), 0.5f);

    float movementParam = MathUtilities.EaseInOut(easeTime, 1 - easeTime, movePercentage);
    endLookAt = Vector3.Lerp(TargetLookAt, TargetLookAt2, movementParam);

    spinningTime += timeStep;
    // Spin grows with elapsed time and is scaled by the blend, so it fades in and out with the
    // shot.
    Quaternion spin = Quaternion.Euler(spinningRate * spinningTime * param);

    noiseTime += timeStep;

    source.CurrentLookAt = Vector3.Lerp(startLookAt, endLookAt, param);
    source.CurrentRotation = spin * Quaternion.Slerp(startRotation, endRotation, param);
    source.CurrentZoomDistance = Mathf.Lerp(startZoomDistance, endZoomDistance, param);
    source.CurrentFocalSize = Mathf.Lerp(startFocalSize, endFocalSize, param);
    source.CurrentFocalAperture = Mathf.Lerp(startFocalAperture, endFocalAperture, param);

    IxretecFog.GlobalFogOffset = Mathf.Lerp(0.0f, targetFogOffset, param);
  }

  public bool IsFinishedBlendOut()
  {
    if (!blendingIn && blendPercentage == 0.0f)
    {
      return true;
    }
    return false;
  }

  void OnValidate()
  {
    // Keeps the end values in step with inspector edits made outside a blend.
    endRotation = Quaternion.Euler(targetRotation);
    endZoomDistance = targetZoomDistance;
    endFocalSize = targetFocalSize;
    endFocalAperture = targetFocalAperture;
    endLookAt = TargetLookAt;
  }
}
