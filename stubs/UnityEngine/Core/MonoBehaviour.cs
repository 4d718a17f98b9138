// Stand-in for the Unity engine's UnityEngine.MonoBehaviour: a scripted component. EngineLoop finds its
// lifecycle methods (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy,
// OnApplicationQuit, OnApplicationFocus) by reflection at any access level, and runs its coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mOnEnableCalled;
		internal bool mStarted;
		internal bool mStartQueued;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
