// Stand-in for the Steamworks enum EChatEntryType: the kind of a lobby chat entry.
namespace Steamworks
{
	public enum EChatEntryType
	{
		k_EChatEntryTypeChatMsg = 1,
	}
}
