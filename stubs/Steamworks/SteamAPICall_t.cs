// Stand-in for the Steamworks type SteamAPICall_t: the handle of an asynchronous call, matched by CallResult<T>.Set.
namespace Steamworks
{
	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;

		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
	}
}
