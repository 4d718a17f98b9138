using UnityEngine;


/// <summary>
/// Unit movement data: start speed, travel duration, target, rotations at start, during travel and
/// at the end, and a path spline.
/// </summary>
public struct UnitPathingData {
    public float startSpeed;
    public float travelDuration;
    public Vector3 target;
    public Quaternion startRotation;
    public Quaternion travelRotation;
    public Quaternion endRotation;
    public Spline pathSpline;
}
