// Stand-in for the Steamworks callback struct LeaderboardScoreUploaded_t: call result of UploadLeaderboardScore.
namespace Steamworks
{
	public struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
		public byte m_bScoreChanged;
	}
}
