// Stand-in for the Unity engine's UnityEngine.EventSystems.IDeselectHandler (told when the EventSystem selects another object).
namespace UnityEngine.EventSystems
{
	public interface IDeselectHandler : IEventSystemHandler
	{
		void OnDeselect(BaseEventData eventData);
	}
}
