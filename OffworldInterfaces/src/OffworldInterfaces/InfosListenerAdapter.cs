/*
 * Wraps an Action as an IInfosListener, so OnInfosLoaded simply runs the given delegate.
 */
using System;
using OffworldInterfaces;

namespace OffworldInterfaces
{
	public class InfosListenerAdapter : IInfosListener
	{
		private Action onInfosLoadedAction;
		public InfosListenerAdapter(Action onInfosLoadedAction)
		{
			this.onInfosLoadedAction = onInfosLoadedAction;
		}

		public void OnInfosLoaded()
		{
			onInfosLoadedAction();
		}
	}
}
