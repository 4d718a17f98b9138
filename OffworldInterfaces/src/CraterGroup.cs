using UnityEngine;

/// <summary>
/// A crater placed in the map editor: its preset, the terrain entries it covers and the editor
/// objects it hides.
/// </summary>
public class CraterGroup
{
	public int prefabID;
	public int rootTerrainID;
	public int pivotTerrainID;
	public int[] groupTerrainIDs;
	public GameObject groupObject;
	public GameObject[] hiddenTerrains;
}
