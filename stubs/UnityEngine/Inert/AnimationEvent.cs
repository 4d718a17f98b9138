// Stand-in for the Unity engine's AnimationEvent: the arguments an animation clip passes to a script method.
namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string stringParameter { get; set; }
		public int intParameter { get; set; }
	}
}
