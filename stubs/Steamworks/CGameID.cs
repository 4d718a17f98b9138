// Stand-in for the Steamworks type CGameID: a game id; for a plain application its low 24 bits are the app number.
namespace Steamworks
{
	public struct CGameID
	{
		public ulong m_GameID;

		public CGameID(AppId_t app) { m_GameID = (uint)app & 0xFFFFFFu; }

		public AppId_t AppID() { return new AppId_t((uint)(m_GameID & 0xFFFFFFu)); }
	}
}
