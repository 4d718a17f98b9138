// Stand-in for the Unity engine's UnityEngine.EventSystems.IPointerExitHandler.
namespace UnityEngine.EventSystems
{
	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
