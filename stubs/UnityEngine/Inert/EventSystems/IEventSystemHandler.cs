// Stand-in for the Unity engine's UnityEngine.EventSystems.IEventSystemHandler, the base of the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}
}
