/*
 * Holds a single serializable point: a center position plus left and right tangent vectors, set
 * together by the constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class ControlPoint
{
    public Vector3 leftTangent;
    public Vector3 center;
    public Vector3 rightTangent;

    public ControlPoint(Vector3 leftTangent, Vector3 center, Vector3 rightTangent)
    {
        this.leftTangent = leftTangent;
        this.center = center;
        this.rightTangent = rightTangent;
    }
}
