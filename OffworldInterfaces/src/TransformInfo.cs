using UnityEngine;

/// <summary>
/// A world position and rotation kept apart from any Transform.
/// </summary>
public class TransformInfo
{
    public Vector3 position;
    public Quaternion rotation;

    public TransformInfo(Vector3 position, Quaternion rotation)
    {
        this.position = position;
        this.rotation = rotation;
    }
}
