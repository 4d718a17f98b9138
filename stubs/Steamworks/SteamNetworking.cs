// Stand-in for the Steamworks class SteamNetworking: P2P packets between accounts through the hub, in order per peer.
// Unreliable sends take at most 1200 bytes, reliable ones 1 MB. The first packet from a peer I have not accepted
// gives me P2PSessionRequest_t and waits, with the ones after it, until AcceptP2PSessionWithUser (sending to a peer
// accepts it too); CloseP2PSessionWithUser drops what waits. A send that cannot arrive gives the sender
// P2PSessionConnectFail_t once: NoRightsToApp (the sender does not own its app), DestinationNotLoggedIn, NotRunningApp.
using System;
using System.Linq;

namespace Steamworks
{
	public static class SteamNetworking
	{
		private const uint MaxUnreliable = 1200, MaxReliable = 1024 * 1024;

		public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType)
		{
			Session s = Session.Require();
			if (cubData > (eP2PSendType == EP2PSend.k_EP2PSendReliable ? MaxReliable : MaxUnreliable))
			{
				s.Warn("P2P packet of " + cubData + " bytes is over the limit for " + eP2PSendType + ".");
				return false;
			}
			ulong to = steamIDRemote.m_SteamID;
			Hub.Write(st =>
			{
				HubState.Account me = s.Me(st), peer = null;
				EP2PSessionError error = EP2PSessionError.k_EP2PSessionErrorNone;
				if (!s.OwnsApp(s.App))
					error = EP2PSessionError.k_EP2PSessionErrorNoRightsToApp;
				else if (!st.Accounts.TryGetValue(to, out peer) || peer.Pid == 0)
					error = EP2PSessionError.k_EP2PSessionErrorDestinationNotLoggedIn;
				else if (peer.App != s.App)
					error = EP2PSessionError.k_EP2PSessionErrorNotRunningApp;
				if (error != EP2PSessionError.k_EP2PSessionErrorNone)
				{
					if (!s.FailedPeers.Contains(to))
					{
						s.FailedPeers.Add(to);
						Session.Post(st, s.Id, new P2PSessionConnectFail_t { m_steamIDRemote = steamIDRemote, m_eP2PSessionError = (byte)error });
					}
					return;
				}
				s.FailedPeers.Remove(to);
				if (!me.Accepted.Contains(to))
					me.Accepted.Add(to);
				byte[] data = new byte[cubData];
				Array.Copy(pubData, data, cubData);
				peer.Inbox.Add(new HubState.Packet { From = s.Id, Data = data });
				if (!peer.Accepted.Contains(s.Id) && !peer.Requested.Contains(s.Id))
				{
					peer.Requested.Add(s.Id);
					Session.Post(st, to, new P2PSessionRequest_t { m_steamIDRemote = new CSteamID(s.Id) });
				}
			});
			return true;
		}

		// True when a packet from an accepted peer waits; pcubMsgSize is its size.
		public static bool IsP2PPacketAvailable(out uint pcubMsgSize)
		{
			Session s = Session.Require();
			HubState.Packet next = Hub.Read(st => Next(s.Me(st)));
			pcubMsgSize = next != null ? (uint)next.Data.Length : 0;
			return next != null;
		}

		// Takes the next packet from an accepted peer and copies at most cubDest bytes of it; pcubMsgSize is its full size.
		public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote)
		{
			Session s = Session.Require();
			HubState.Packet next = Hub.Write(st =>
			{
				HubState.Account me = s.Me(st);
				HubState.Packet p = Next(me);
				if (p != null)
					me.Inbox.Remove(p);
				return p;
			});
			pcubMsgSize = 0;
			psteamIDRemote = CSteamID.Nil;
			if (next == null)
				return false;
			Array.Copy(next.Data, pubDest, Math.Min(next.Data.Length, (int)cubDest));
			pcubMsgSize = (uint)next.Data.Length;
			psteamIDRemote = new CSteamID(next.From);
			return true;
		}

		public static bool AcceptP2PSessionWithUser(CSteamID steamIDRemote)
		{
			Session s = Session.Require();
			Hub.Write(st =>
			{
				HubState.Account me = s.Me(st);
				me.Requested.Remove(steamIDRemote.m_SteamID);
				if (!me.Accepted.Contains(steamIDRemote.m_SteamID))
					me.Accepted.Add(steamIDRemote.m_SteamID);
			});
			return true;
		}

		public static bool CloseP2PSessionWithUser(CSteamID steamIDRemote)
		{
			Session s = Session.Require();
			ulong peer = steamIDRemote.m_SteamID;
			s.FailedPeers.Remove(peer);
			return Hub.Write(st =>
			{
				HubState.Account me = s.Me(st);
				bool open = me.Accepted.Remove(peer) | me.Requested.Remove(peer);
				me.Inbox.RemoveAll(p => p.From == peer);
				return open;
			});
		}

		private static HubState.Packet Next(HubState.Account me)
		{
			return me.Inbox.FirstOrDefault(p => me.Accepted.Contains(p.From));
		}
	}
}
