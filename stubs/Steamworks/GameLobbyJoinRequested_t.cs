// Stand-in for the Steamworks callback struct GameLobbyJoinRequested_t: the user chose to join a friend's lobby in the overlay.
namespace Steamworks
{
	public struct GameLobbyJoinRequested_t
	{
		public CSteamID m_steamIDLobby;
		public CSteamID m_steamIDFriend;
	}
}
