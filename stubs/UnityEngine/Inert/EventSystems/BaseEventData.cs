// Stand-in for the Unity engine's UnityEngine.EventSystems.BaseEventData: an event tied to the EventSystem that sends it.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public EventSystem eventSystem { get; private set; }

		public BaseEventData(EventSystem eventSystem)
		{
			this.eventSystem = eventSystem;
		}
	}
}
