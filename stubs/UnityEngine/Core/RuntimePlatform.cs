// Stand-in for the Unity engine's UnityEngine.RuntimePlatform (the platforms the code tests for).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		LinuxPlayer
	}
}
