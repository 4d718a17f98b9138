// Stand-in for the Unity engine's MeshFilter: holds the mesh a renderer on the same object would draw.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
