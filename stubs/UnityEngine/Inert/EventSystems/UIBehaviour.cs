// Stand-in for the Unity engine's UnityEngine.EventSystems.UIBehaviour, the base of the uGUI components.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return enabled && gameObject.activeInHierarchy;
		}

		protected virtual void OnRectTransformDimensionsChange()
		{
		}
	}
}
