// Stand-in for the Unity engine's AnimatorStateInfo: where an Animator layer is in its current state.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(int hash, float normalizedTime, float length)
		{
			shortNameHash = hash;
			this.normalizedTime = normalizedTime;
			this.length = length;
		}

		public int shortNameHash { get; private set; }

		// 0 at the start of the state, 1 at its end, above 1 once it has played through.
		public float normalizedTime { get; private set; }

		public float length { get; private set; }
	}
}
