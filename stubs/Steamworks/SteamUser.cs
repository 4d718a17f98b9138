// Stand-in for the Steamworks class SteamUser: the logged-on account and its encrypted app ticket. A ticket is issued
// only to an account that owns the running app (else the response is AccessDenied and no ticket is held). Its bytes
// are the format agreed with the online-services stand-in (stubs/tachyon_api/account.c), plain ASCII:
//   "STUB-EAT1 <appid> <steamid> <data>"  (decimal app and Steam id; data: lower-case hex of the included bytes, "-" if none)
using System;
using System.Text;

namespace Steamworks
{
	public static class SteamUser
	{
		public static CSteamID GetSteamID() { return new CSteamID(Session.Require().Id); }

		public static bool BLoggedOn()
		{
			Session s = Session.Require();
			return Hub.Read(st => { HubState.Account a; return st.Accounts.TryGetValue(s.Id, out a) && a.Pid != 0; });
		}

		public static SteamAPICall_t RequestEncryptedAppTicket(byte[] pDataToInclude, int cbDataToInclude)
		{
			Session s = Session.Require();
			s.Ticket = null;
			bool owns = s.OwnsApp(s.App);
			if (owns)
			{
				string data = cbDataToInclude > 0 ? Convert.ToHexString(pDataToInclude, 0, cbDataToInclude).ToLowerInvariant() : "-";
				s.Ticket = Encoding.ASCII.GetBytes("STUB-EAT1 " + s.App + " " + s.Id + " " + data);
			}
			return Hub.Write(st => s.PostResult(st, new EncryptedAppTicketResponse_t { m_eResult = owns ? EResult.k_EResultOK : EResult.k_EResultAccessDenied }));
		}

		public static bool GetEncryptedAppTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
		{
			byte[] ticket = Session.Require().Ticket;
			pcbTicket = 0;
			if (ticket == null || ticket.Length > cbMaxTicket)
				return false;
			Array.Copy(ticket, pTicket, ticket.Length);
			pcbTicket = (uint)ticket.Length;
			return true;
		}
	}
}
