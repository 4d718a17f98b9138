// Stand-in for the Unity engine's UnityEngine.UI.Button. A left click on an active, interactable button (sent
// to OnPointerClick, or onClick.Invoke() directly) calls the onClick listeners.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
				onClick.Invoke();
		}
	}
}
