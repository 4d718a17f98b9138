// Stand-in for the Steamworks callback struct LobbyDataUpdate_t: a lobby's data changed, or the answer to RequestLobbyData (m_bSuccess 0: the lobby is gone).
namespace Steamworks
{
	public struct LobbyDataUpdate_t
	{
		public ulong m_ulSteamIDLobby;
		public ulong m_ulSteamIDMember;
		public byte m_bSuccess;
	}
}
