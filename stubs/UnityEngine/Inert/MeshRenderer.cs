// Stand-in for the Unity engine's MeshRenderer: the renderer of the mesh in the MeshFilter beside it (draws nothing).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
