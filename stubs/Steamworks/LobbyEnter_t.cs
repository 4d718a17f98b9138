// Stand-in for the Steamworks callback struct LobbyEnter_t: call result of JoinLobby (m_EChatRoomEnterResponse holds an EChatRoomEnterResponse).
namespace Steamworks
{
	public struct LobbyEnter_t
	{
		public ulong m_ulSteamIDLobby;
		public uint m_EChatRoomEnterResponse;
	}
}
