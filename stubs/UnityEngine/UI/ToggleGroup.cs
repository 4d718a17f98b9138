// Stand-in for the Unity engine's UnityEngine.UI.ToggleGroup: of its toggles at most one is on; turning one on
// turns the others off.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		private readonly List<Toggle> m_Toggles = new List<Toggle>();

		public bool allowSwitchOff { get; set; }

		public void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle))
				m_Toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle)
		{
			m_Toggles.Remove(toggle);
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in m_Toggles.ToArray())
			{
				if (other != toggle && other != null)
					other.isOn = false;
			}
		}

		public bool AnyTogglesOn()
		{
			return m_Toggles.Exists(t => t != null && t.isOn);
		}
	}
}
