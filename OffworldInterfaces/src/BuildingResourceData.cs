using UnityEngine;

/// <summary>
/// The prefab to show for a building and the colour tints of its resource parts (null when the
/// prefab needs none).
/// </summary>
public class BuildingResourceData
{
    public string prefabName;
    public Color[] resourceColors;

    public BuildingResourceData(string prefabName, Color[] resourceColors)
    {
        this.prefabName = prefabName;
        this.resourceColors = resourceColors;
    }
}
