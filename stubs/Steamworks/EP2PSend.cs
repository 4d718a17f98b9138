// Stand-in for the Steamworks enum EP2PSend: how a P2P packet is sent (unreliable ones are limited to 1200 bytes, reliable ones to 1 MB).
namespace Steamworks
{
	public enum EP2PSend
	{
		k_EP2PSendUnreliable = 0,
		k_EP2PSendUnreliableNoDelay = 1,
		k_EP2PSendReliable = 2,
	}
}
