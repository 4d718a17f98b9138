// Stand-in for the Steamworks class Callback<T>: a handler for the callbacks of type T that reach the account that was
// current when it was created; it runs only inside SteamAPI.RunCallbacks.
using System;

namespace Steamworks
{
	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		private readonly DispatchDelegate func;

		private Callback(DispatchDelegate func) { this.func = func; }

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> callback = new Callback<T>(func);
			Session.Require().Handlers.Add(callback.Dispatch);
			return callback;
		}

		private void Dispatch(object payload, ulong call)
		{
			if (payload is T)
				func((T)payload);
		}
	}
}
