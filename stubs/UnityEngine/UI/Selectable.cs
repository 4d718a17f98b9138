// Stand-in for the Unity engine's UnityEngine.UI.Selectable, the base of the uGUI controls: whether the
// control takes input, as set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		public virtual bool IsInteractable()
		{
			return interactable;
		}
	}
}
