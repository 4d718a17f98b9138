// Stand-in for the Steamworks class SteamClient: only the warning hook, which receives the stand-in's warnings
// (a P2P packet over the size limit, a lobby write by a non-owner).
namespace Steamworks
{
	public static class SteamClient
	{
		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
		{
			Session.Require().WarningHook = pFunction;
		}
	}
}
