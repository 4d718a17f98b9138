// Stand-in for the Steamworks callback struct LeaderboardScoresDownloaded_t: call result of DownloadLeaderboardEntries (read them with GetDownloadedLeaderboardEntry).
namespace Steamworks
{
	public struct LeaderboardScoresDownloaded_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}
}
