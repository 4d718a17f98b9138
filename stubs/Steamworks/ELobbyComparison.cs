// Stand-in for the Steamworks enum ELobbyComparison: how a lobby list string filter compares.
namespace Steamworks
{
	public enum ELobbyComparison
	{
		k_ELobbyComparisonEqual = 0,
	}
}
