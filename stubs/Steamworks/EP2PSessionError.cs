// Stand-in for the Steamworks enum EP2PSessionError: why a P2P session failed, in P2PSessionConnectFail_t.m_eP2PSessionError.
namespace Steamworks
{
	public enum EP2PSessionError
	{
		k_EP2PSessionErrorNone = 0,
		k_EP2PSessionErrorNotRunningApp = 1,
		k_EP2PSessionErrorNoRightsToApp = 2,
		k_EP2PSessionErrorDestinationNotLoggedIn = 3,
		k_EP2PSessionErrorTimeout = 4,
	}
}
