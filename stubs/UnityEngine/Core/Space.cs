// Stand-in for the Unity engine's UnityEngine.Space (Transform.Translate/Rotate reference frame).
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
