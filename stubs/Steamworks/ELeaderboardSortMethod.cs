// Stand-in for the Steamworks enum ELeaderboardSortMethod: which scores rank first (ascending: the lowest; descending: the highest).
namespace Steamworks
{
	public enum ELeaderboardSortMethod
	{
		k_ELeaderboardSortMethodAscending = 1,
		k_ELeaderboardSortMethodDescending = 2,
	}
}
