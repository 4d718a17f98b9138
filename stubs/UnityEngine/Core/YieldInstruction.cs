// Stand-in for the Unity engine's UnityEngine.YieldInstruction: base of the things a coroutine may yield.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
