// Stand-in for the Steamworks callback struct P2PSessionRequest_t: another account sent me a first P2P packet; its packets wait until AcceptP2PSessionWithUser.
namespace Steamworks
{
	public struct P2PSessionRequest_t
	{
		public CSteamID m_steamIDRemote;
	}
}
