// Stand-in for the Unity engine's UnityEngine.EventSystems.EventSystem. No pointer input reaches it here, so
// the pointer is over no UI; the selection is kept, and changing it tells the old object's IDeselectHandlers
// and the new one's ISelectHandlers. current is made on first use when the scene holds none.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static EventSystem s_Current;

		private GameObject m_CurrentSelected;

		public static EventSystem current
		{
			get
			{
				if (s_Current == null)
					s_Current = FindObjectOfType<EventSystem>();
				if (s_Current == null)
					s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
				return s_Current;
			}
			set { s_Current = value; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		// The new selection is recorded before the handlers run, so a handler that selects again (or
		// clears the selection) does not tell the same objects twice.
		public void SetSelectedGameObject(GameObject selected)
		{
			if (selected == m_CurrentSelected)
				return;
			GameObject previous = m_CurrentSelected;
			m_CurrentSelected = selected;
			BaseEventData eventData = new BaseEventData(this);
			if (previous != null)
			{
				foreach (IDeselectHandler handler in previous.GetComponents<IDeselectHandler>())
					handler.OnDeselect(eventData);
			}
			if (selected != null && selected == m_CurrentSelected)
			{
				foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>())
					handler.OnSelect(eventData);
			}
		}

		public bool IsPointerOverGameObject()
		{
			return false;
		}
	}
}
