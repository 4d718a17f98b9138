// Stand-in for the Steamworks callback struct LobbyMatchList_t: call result of RequestLobbyList.
namespace Steamworks
{
	public struct LobbyMatchList_t
	{
		public uint m_nLobbiesMatching;
	}
}
