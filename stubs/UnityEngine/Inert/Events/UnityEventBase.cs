// Stand-in for the Unity engine's UnityEngine.Events.UnityEventBase: the list of listeners added at run time.
// The list is kept outside the event object, so Instantiate (which copies fields) gives a copied control no
// listeners, as in the engine, where listeners added at run time are not copied.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> s_Listeners = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

		protected List<Delegate> listeners
		{
			get { return s_Listeners.GetValue(this, e => new List<Delegate>()); }
		}

		protected void AddDelegate(Delegate listener)
		{
			if (listener != null)
				listeners.Add(listener);
		}

		protected void RemoveDelegate(Delegate listener)
		{
			listeners.Remove(listener);
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}
	}
}
