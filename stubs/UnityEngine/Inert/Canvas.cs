// Stand-in for the Unity engine's Canvas (the root of a uGUI hierarchy): its settings, as set; nothing is drawn.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
	}
}
