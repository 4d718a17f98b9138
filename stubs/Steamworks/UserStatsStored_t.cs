// Stand-in for the Steamworks callback struct UserStatsStored_t: StoreStats finished.
namespace Steamworks
{
	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}
}
