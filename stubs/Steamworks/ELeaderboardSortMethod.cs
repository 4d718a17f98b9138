// Stand-in for the Steamworks enum ELeaderboardSortMethod: which scores rank first (ascending: the lowest).
namespace Steamworks
{
	public enum ELeaderboardSortMethod
	{
		k_ELeaderboardSortMethodAscending = 1,
	}
}
