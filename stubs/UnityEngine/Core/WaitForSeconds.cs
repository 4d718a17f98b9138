// Stand-in for the Unity engine's UnityEngine.WaitForSeconds: a coroutine resumes after this much game time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}
}
