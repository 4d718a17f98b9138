// Stand-in for the Unity engine's UnityEngine.Assertions.Assert. The game imports the namespace but calls
// nothing in it, so this type only makes the namespace exist.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
