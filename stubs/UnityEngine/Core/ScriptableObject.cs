// Stand-in for the Unity engine's UnityEngine.ScriptableObject: a data asset object (Resources.Load makes them).
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
