// Stand-in for the Steamworks callback struct P2PSessionConnectFail_t: a P2P send could not reach its peer (m_eP2PSessionError holds an EP2PSessionError).
namespace Steamworks
{
	public struct P2PSessionConnectFail_t
	{
		public CSteamID m_steamIDRemote;
		public byte m_eP2PSessionError;
	}
}
