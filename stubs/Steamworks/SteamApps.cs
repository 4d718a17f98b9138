// Stand-in for the Steamworks class SteamApps: the licence check. An account owns nothing (UNPAID) unless a test's
// own call (SteamStandIn.SetAppOwnedForTest / SteamPeer.SetAppOwnedForTest) says it does.
namespace Steamworks
{
	public static class SteamApps
	{
		public static bool BIsSubscribedApp(AppId_t appID)
		{
			return Session.Require().OwnsApp(appID.m_AppId);
		}
	}
}
