// Stand-in for the Steamworks callback struct UserStatsReceived_t: an account's stats were read (RequestCurrentStats / RequestUserStats).
namespace Steamworks
{
	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
		public CSteamID m_steamIDUser;
	}
}
