// Stand-in for the Unity engine's CanvasGroup: fade and input settings for a uGUI subtree, as set.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
