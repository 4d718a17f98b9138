// Stand-in for the Steamworks enum ELobbyType: who may find and join a lobby (only public lobbies are listed).
namespace Steamworks
{
	public enum ELobbyType
	{
		k_ELobbyTypeFriendsOnly = 1,
		k_ELobbyTypePublic = 2,
	}
}
