// Stand-in for the Unity engine's UnityEngine.Behaviour: a component that can be enabled or disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || mGameObject == null) return;
				if (value) { if (mGameObject.activeInHierarchy) EngineLoop.Activate(mGameObject); }
				else EngineLoop.DisableBehaviour(mb);
			}
		}
	}
}
