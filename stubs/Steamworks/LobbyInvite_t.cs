// Stand-in for the Steamworks callback struct LobbyInvite_t: another account invited me to a lobby.
namespace Steamworks
{
	public struct LobbyInvite_t
	{
		public ulong m_ulSteamIDUser;
		public ulong m_ulSteamIDLobby;
		public ulong m_ulGameID;
	}
}
