// Stand-in for the Unity engine's UnityEngine.Events.UnityEvent: Invoke calls every listener in the order added.
namespace UnityEngine.Events
{
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddDelegate(call); }

		public void RemoveListener(UnityAction call) { RemoveDelegate(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}
