// Stand-in for the Unity engine's UnityEngine.EventSystems.IPointerClickHandler.
namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
