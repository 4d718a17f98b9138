using UnityEngine;

/// <summary>
/// Marks a building asset whose look switches to hideMaterial while it is hidden.
/// </summary>
public class BuildingVisibilityController : MonoBehaviour
{
    public Material hideMaterial;
}
