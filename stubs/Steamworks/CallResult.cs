// Stand-in for the Steamworks class CallResult<T>: runs its handler once, inside SteamAPI.RunCallbacks, with the
// result of the asynchronous call whose handle was last Set; a new Set replaces the awaited handle.
namespace Steamworks
{
	public sealed class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		private readonly APIDispatchDelegate func;
		private ulong awaited;

		private CallResult(APIDispatchDelegate func) { this.func = func; }

		public static CallResult<T> Create(APIDispatchDelegate func)
		{
			CallResult<T> result = new CallResult<T>(func);
			Session.Require().Handlers.Add(result.Dispatch);
			return result;
		}

		public void Set(SteamAPICall_t hAPICall) { awaited = hAPICall.m_SteamAPICall; }

		private void Dispatch(object payload, ulong call)
		{
			if (call == 0 || call != awaited || !(payload is T))
				return;
			awaited = 0;
			func((T)payload, false);
		}
	}
}
