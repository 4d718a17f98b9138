// Stand-in for the Unity engine's CursorMode (hardware or software cursor).
namespace UnityEngine
{
	public enum CursorMode
	{
		Auto,
		ForceSoftware
	}
}
