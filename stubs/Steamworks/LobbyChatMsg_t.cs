// Stand-in for the Steamworks callback struct LobbyChatMsg_t: a chat message was sent to a lobby I am in (read it with GetLobbyChatEntry).
namespace Steamworks
{
	public struct LobbyChatMsg_t
	{
		public ulong m_ulSteamIDLobby;
		public ulong m_ulSteamIDUser;
		public byte m_eChatEntryType;
		public uint m_iChatID;
	}
}
