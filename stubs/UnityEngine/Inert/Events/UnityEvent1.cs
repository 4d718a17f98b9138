// Stand-in for the Unity engine's UnityEngine.Events.UnityEvent<T0>: Invoke(arg) calls every listener in the order added.
namespace UnityEngine.Events
{
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddDelegate(call); }

		public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
				call(arg0);
		}
	}
}
