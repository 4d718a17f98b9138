// Stand-in for the Unity engine's UnityEngine.UI.ScrollRect: the scrolled content and its scrollbars, as set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		public Scrollbar horizontalScrollbar { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
	}
}
