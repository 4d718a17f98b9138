// Stand-in for the Steamworks delegate SteamAPIWarningMessageHook_t: receives the client's warning texts.
using System.Text;

namespace Steamworks
{
	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);
}
