/*
 * Builds a unit quad mesh and saves it as a FullscreenQuad asset next to this script, which it
 * finds by searching the project's data folder.
 */
using UnityEngine;
using System.IO;

public class SimpleShapeMaker : MonoBehaviour
{
	public void CreateFullscreenQuad()
	{
		Mesh mesh = MeshUtilities.CreateUnitQuad();
		mesh.name = "FullscreenQuad";
		
		// A 1000-unit bounds box keeps culling from dropping the quad wherever the camera is.
		mesh.bounds = new Bounds( Vector3.zero, Vector3.one * 1000.0f );
		
		// Takes the first match; indexing throws if no file is found.
		string		path = Directory.GetFiles( Application.dataPath, "SimpleShapeMaker.cs", SearchOption.AllDirectories )[0];
		path = OffworldInterfaces.FileUtilities.GetDirectoryPath( path ) + "/FullscreenQuad.asset";
		path = OffworldInterfaces.FileUtilities.GetUnityPathFromAbsolutePath( path );
		AssetUtilities.CreateAsset( mesh, path );
		AssetUtilities.SaveAssets();
	}
}
