// Stand-in for the Steamworks callback struct LobbyChatUpdate_t: a member entered or left a lobby I am in.
namespace Steamworks
{
	public struct LobbyChatUpdate_t
	{
		public ulong m_ulSteamIDLobby;
		public ulong m_ulSteamIDUserChanged;
		public ulong m_ulSteamIDMakingChange;
		public uint m_rgfChatMemberStateChange;
	}
}
