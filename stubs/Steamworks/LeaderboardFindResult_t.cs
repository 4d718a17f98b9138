// Stand-in for the Steamworks callback struct LeaderboardFindResult_t: call result of FindOrCreateLeaderboard.
namespace Steamworks
{
	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}
}
