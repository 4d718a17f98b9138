// Stand-in for the Unity engine's UnityEngine.EventSystems.ISelectHandler (told when the EventSystem selects its object).
namespace UnityEngine.EventSystems
{
	public interface ISelectHandler : IEventSystemHandler
	{
		void OnSelect(BaseEventData eventData);
	}
}
