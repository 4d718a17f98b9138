// Stand-in for the Steamworks enum EPersonaChange: flags in PersonaStateChange_t.m_nChangeFlags.
namespace Steamworks
{
	[System.Flags]
	public enum EPersonaChange
	{
		k_EPersonaChangeName = 0x0001,
		k_EPersonaChangeAvatar = 0x0040,
		k_EPersonaChangeNameFirstSet = 0x0400,
	}
}
