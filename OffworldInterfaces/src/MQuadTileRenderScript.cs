using UnityEngine;

/// <summary>
/// Settings of a per-tile overlay projector (fog of war, hex grid mask): the material of the mesh
/// it draws and how fast tiles fade.
/// </summary>
public class MQuadTileRenderScript : MonoBehaviour
{
    public Material destinationMeshMaterial;
    public float fadeSpeed = 1.0f;
}
