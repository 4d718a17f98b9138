// Stand-in for the Steamworks callback struct LobbyCreated_t: call result of CreateLobby.
namespace Steamworks
{
	public struct LobbyCreated_t
	{
		public EResult m_eResult;
		public ulong m_ulSteamIDLobby;
	}
}
