// Stand-in for the Steamworks callback struct PersonaStateChange_t: another account's name or avatar became known or changed.
namespace Steamworks
{
	public struct PersonaStateChange_t
	{
		public ulong m_ulSteamID;
		public EPersonaChange m_nChangeFlags;
	}
}
