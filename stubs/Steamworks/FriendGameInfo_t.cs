// Stand-in for the Steamworks struct FriendGameInfo_t: what another account is playing, and the lobby it is in.
namespace Steamworks
{
	public struct FriendGameInfo_t
	{
		public CGameID m_gameID;
		public CSteamID m_steamIDLobby;
	}
}
