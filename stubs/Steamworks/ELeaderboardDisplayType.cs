// Stand-in for the Steamworks enum ELeaderboardDisplayType: how a leaderboard's scores are shown.
namespace Steamworks
{
	public enum ELeaderboardDisplayType
	{
		k_ELeaderboardDisplayTypeNumeric = 1,
	}
}
