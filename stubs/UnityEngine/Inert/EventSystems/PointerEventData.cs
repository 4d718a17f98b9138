// Stand-in for the Unity engine's UnityEngine.EventSystems.PointerEventData: the data of a pointer event, as set by its sender.
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public InputButton button { get; set; }
		public Vector2 position { get; set; }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
