using UnityEngine;

/// <summary>
/// A sphere that rays can be tested against (the spline editor's handles).
/// </summary>
public struct Sphere
{
    public Vector3 center;
    public float radius;

    public Sphere(Vector3 center, float radius)
    {
        this.center = center;
        this.radius = radius;
    }

    // distance: along the ray to the nearest hit in front of its origin.
    public bool Raycast(Ray ray, out float distance)
    {
        Vector3 toCenter = ray.origin - center;
        float b = Vector3.Dot(toCenter, ray.direction);
        float c = Vector3.Dot(toCenter, toCenter) - radius * radius;
        float discriminant = b * b - c;
        distance = 0.0f;
        if (discriminant < 0.0f)
        {
            return false;
        }
        float root = Mathf.Sqrt(discriminant);
        float near = -b - root;
        float far = -b + root;
        if (far < 0.0f)
        {
            return false;
        }
        distance = (near >= 0.0f) ? near : far;
        return true;
    }
}
