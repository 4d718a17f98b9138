// Stand-in for the Steamworks type SteamLeaderboardEntries_t: the handle of one downloaded range of leaderboard entries.
namespace Steamworks
{
	public struct SteamLeaderboardEntries_t
	{
		public ulong m_SteamLeaderboardEntries;

		public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
	}
}
