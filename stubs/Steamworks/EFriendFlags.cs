// Stand-in for the Steamworks enum EFriendFlags: which friends a friends-list call counts.
namespace Steamworks
{
	public enum EFriendFlags
	{
		k_EFriendFlagImmediate = 0x04,
	}
}
