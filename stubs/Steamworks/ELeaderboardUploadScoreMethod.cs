// Stand-in for the Steamworks enum ELeaderboardUploadScoreMethod: whether an upload keeps the better score or always replaces it.
namespace Steamworks
{
	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodKeepBest = 1,
		k_ELeaderboardUploadScoreMethodForceUpdate = 2,
	}
}
