// Stand-in for the Steamworks enum EChatMemberStateChange: flags in LobbyChatUpdate_t.m_rgfChatMemberStateChange.
namespace Steamworks
{
	public enum EChatMemberStateChange
	{
		k_EChatMemberStateChangeEntered = 0x1,
		k_EChatMemberStateChangeLeft = 0x2,
	}
}
