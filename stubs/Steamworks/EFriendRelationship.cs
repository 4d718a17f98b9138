// Stand-in for the Steamworks enum EFriendRelationship: the relation to another account.
namespace Steamworks
{
	public enum EFriendRelationship
	{
		k_EFriendRelationshipNone = 0,
		k_EFriendRelationshipFriend = 3,
	}
}
