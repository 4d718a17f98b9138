// Stand-in for the Steamworks callback struct GameOverlayActivated_t: the overlay opened (m_bActive 1) or closed (0).
namespace Steamworks
{
	public struct GameOverlayActivated_t
	{
		public byte m_bActive;
	}
}
