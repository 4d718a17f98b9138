// Stand-in for the Steamworks callback struct EncryptedAppTicketResponse_t: call result of RequestEncryptedAppTicket (OK only for an account that owns the app).
namespace Steamworks
{
	public struct EncryptedAppTicketResponse_t
	{
		public EResult m_eResult;
	}
}
