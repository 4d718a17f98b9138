// Stand-in for the Unity engine's UnityEngine.Events.UnityAction (a listener without arguments).
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
