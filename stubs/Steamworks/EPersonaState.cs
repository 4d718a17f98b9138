// Stand-in for the Steamworks enum EPersonaState: whether another account is online.
namespace Steamworks
{
	public enum EPersonaState
	{
		k_EPersonaStateOffline = 0,
		k_EPersonaStateOnline = 1,
		k_EPersonaStateInvisible = 7,
		k_EPersonaStateMax = 8,
	}
}
