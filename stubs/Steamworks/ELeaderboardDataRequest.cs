// Stand-in for the Steamworks enum ELeaderboardDataRequest: which entries a leaderboard download returns (global: by rank).
namespace Steamworks
{
	public enum ELeaderboardDataRequest
	{
		k_ELeaderboardDataRequestGlobal = 0,
	}
}
