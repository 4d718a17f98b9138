// Stand-in for the Steamworks class SteamMatchmaking: lobbies in the hub. Create (LobbyCreated_t); list the public,
// joinable, not full lobbies of my app that match the string filters set since the last list (LobbyMatchList_t); join
// (LobbyEnter_t: Success, DoesntExist, NotAllowed for a closed lobby, another app or a friends-only lobby of a
// non-friend, Full; the members get LobbyChatUpdate_t Entered and PersonaStateChange_t); leave (the others get Left,
// an owner's lobby passes to the next member, an empty one ends). Only the owner writes lobby data; each change gives
// the members LobbyDataUpdate_t. Chat goes to every member, the sender included. Invites give LobbyInvite_t.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	public static class SteamMatchmaking
	{
		private const ulong LobbyBase = 0x0184000000000000UL; // public universe, chat type, lobby instance flag
		private const int MaxChatBytes = 4096;

		public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
		{
			Session s = Session.Require();
			return Hub.Write(st =>
			{
				HubState.Lobby lobby = new HubState.Lobby { Id = LobbyBase | st.NextLobby++, Owner = s.Id, App = s.App, Type = (int)eLobbyType, Limit = cMaxMembers };
				lobby.Members.Add(s.Id);
				st.Lobbies[lobby.Id] = lobby;
				SteamAPICall_t call = s.PostResult(st, new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = lobby.Id });
				Session.Post(st, s.Id, new LobbyEnter_t { m_ulSteamIDLobby = lobby.Id, m_EChatRoomEnterResponse = (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess });
				return call;
			});
		}

		/// <summary>
		/// The comparison type is ignored in this stub: every filter asks for a value equal to the
		/// given one, whereas Steam applies the comparison that was passed.
		/// </summary>
		public static void AddRequestLobbyListStringFilter(string pchKeyToMatch, string pchValueToMatch, ELobbyComparison eComparisonType)
		{
			Session.Require().LobbyFilters.Add(new KeyValuePair<string, string>(pchKeyToMatch, pchValueToMatch));
		}

		public static SteamAPICall_t RequestLobbyList()
		{
			Session s = Session.Require();
			List<KeyValuePair<string, string>> filters = s.LobbyFilters.ToList();
			s.LobbyFilters.Clear();
			return Hub.Write(st =>
			{
				Session.Prune(st);
				// The result count has no cap in this stub; Steam returns at most 50 lobbies
				// unless the program sets another count.
				s.LobbyResults = st.Lobbies.Values.Where(l => l.App == s.App && l.Type == (int)ELobbyType.k_ELobbyTypePublic && l.Joinable && l.Members.Count < l.Limit
					&& filters.All(f => Data(l, f.Key) == f.Value)).Select(l => l.Id).ToList();
				return s.PostResult(st, new LobbyMatchList_t { m_nLobbiesMatching = (uint)s.LobbyResults.Count });
			});
		}

		public static CSteamID GetLobbyByIndex(int iLobby)
		{
			Session s = Session.Require();
			return iLobby >= 0 && iLobby < s.LobbyResults.Count ? new CSteamID(s.LobbyResults[iLobby]) : CSteamID.Nil;
		}

		public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
		{
			Session s = Session.Require();
			return Hub.Write(st =>
			{
				Session.Prune(st);
				HubState.Lobby lobby;
				EChatRoomEnterResponse answer = EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
				if (!st.Lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby))
					answer = EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
				else if (lobby.Members.Contains(s.Id))
					answer = EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
				else if (!lobby.Joinable || lobby.App != s.App
						|| (lobby.Type == (int)ELobbyType.k_ELobbyTypeFriendsOnly && !st.Accounts[lobby.Owner].Friends.Contains(s.Id)))
					answer = EChatRoomEnterResponse.k_EChatRoomEnterResponseNotAllowed;
				else if (lobby.Members.Count >= lobby.Limit)
					answer = EChatRoomEnterResponse.k_EChatRoomEnterResponseFull;
				else
				{
					foreach (ulong member in lobby.Members)
					{
						Session.Post(st, member, new LobbyChatUpdate_t { m_ulSteamIDLobby = lobby.Id, m_ulSteamIDUserChanged = s.Id, m_ulSteamIDMakingChange = s.Id, m_rgfChatMemberStateChange = (uint)EChatMemberStateChange.k_EChatMemberStateChangeEntered });
						Session.Post(st, member, new PersonaStateChange_t { m_ulSteamID = s.Id, m_nChangeFlags = EPersonaChange.k_EPersonaChangeName | EPersonaChange.k_EPersonaChangeAvatar });
						Session.Post(st, s.Id, new PersonaStateChange_t { m_ulSteamID = member, m_nChangeFlags = EPersonaChange.k_EPersonaChangeName | EPersonaChange.k_EPersonaChangeAvatar });
					}
					lobby.Members.Add(s.Id);
				}
				return s.PostResult(st, new LobbyEnter_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_EChatRoomEnterResponse = (uint)answer });
			});
		}

		public static void LeaveLobby(CSteamID steamIDLobby)
		{
			Session s = Session.Require();
			Hub.Write(st => { HubState.Lobby lobby; if (st.Lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby)) Session.Leave(st, lobby, s.Id); });
		}

		public static bool InviteUserToLobby(CSteamID steamIDLobby, CSteamID steamIDInvitee)
		{
			Session s = Session.Require();
			return Hub.Write(st =>
			{
				HubState.Lobby lobby;
				if (!st.Lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) || !lobby.Members.Contains(s.Id))
					return false;
				Session.Post(st, steamIDInvitee.m_SteamID, new LobbyInvite_t { m_ulSteamIDUser = s.Id, m_ulSteamIDLobby = lobby.Id, m_ulGameID = new CGameID(new AppId_t(lobby.App)).m_GameID });
				return true;
			});
		}

		/// <summary>
		/// This stub gives the member count, and GetLobbyMemberByIndex the members, of any lobby in
		/// the hub; Steam lists a lobby's members only to a user who is in that lobby.
		/// </summary>
		public static int GetNumLobbyMembers(CSteamID steamIDLobby)
		{
			return Read(steamIDLobby, l => l.Members.Count, 0);
		}

		public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
		{
			return Read(steamIDLobby, l => iMember >= 0 && iMember < l.Members.Count ? new CSteamID(l.Members[iMember]) : CSteamID.Nil, CSteamID.Nil);
		}

		public static int GetLobbyMemberLimit(CSteamID steamIDLobby) { return Read(steamIDLobby, l => l.Limit, 0); }

		public static CSteamID GetLobbyOwner(CSteamID steamIDLobby) { return Read(steamIDLobby, l => new CSteamID(l.Owner), CSteamID.Nil); }

		// "" when the lobby or the key does not exist.
		public static string GetLobbyData(CSteamID steamIDLobby, string pchKey) { return Read(steamIDLobby, l => Data(l, pchKey), ""); }

		public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
		{
			return OwnerWrite(steamIDLobby, l =>
			{
				if (Data(l, pchKey) == pchValue && l.Data.ContainsKey(pchKey))
					return false;
				l.Data[pchKey] = pchValue;
				return true;
			});
		}

		public static bool DeleteLobbyData(CSteamID steamIDLobby, string pchKey)
		{
			return OwnerWrite(steamIDLobby, l => l.Data.Remove(pchKey));
		}

		public static bool SetLobbyJoinable(CSteamID steamIDLobby, bool bLobbyJoinable)
		{
			return OwnerWrite(steamIDLobby, l => { bool changed = l.Joinable != bLobbyJoinable; l.Joinable = bLobbyJoinable; return changed; });
		}

		// Asks for a lobby's data: LobbyDataUpdate_t follows, m_bSuccess 0 when the lobby no longer exists.
		public static bool RequestLobbyData(CSteamID steamIDLobby)
		{
			Session s = Session.Require();
			if (!steamIDLobby.IsValid())
				return false;
			Hub.Write(st =>
			{
				Session.Prune(st);
				Session.Post(st, s.Id, new LobbyDataUpdate_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_ulSteamIDMember = steamIDLobby.m_SteamID, m_bSuccess = (byte)(st.Lobbies.ContainsKey(steamIDLobby.m_SteamID) ? 1 : 0) });
			});
			return true;
		}

		public static bool SendLobbyChatMsg(CSteamID steamIDLobby, byte[] pvMsgBody, int cubMsgBody)
		{
			Session s = Session.Require();
			if (cubMsgBody < 0 || cubMsgBody > MaxChatBytes)
				return false;
			return Hub.Write(st =>
			{
				HubState.Lobby lobby;
				if (!st.Lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) || !lobby.Members.Contains(s.Id))
					return false;
				byte[] body = new byte[cubMsgBody];
				Array.Copy(pvMsgBody, body, cubMsgBody);
				lobby.Chat.Add(new HubState.Chat { User = s.Id, Body = body });
				foreach (ulong member in lobby.Members)
					Session.Post(st, member, new LobbyChatMsg_t { m_ulSteamIDLobby = lobby.Id, m_ulSteamIDUser = s.Id, m_eChatEntryType = (byte)EChatEntryType.k_EChatEntryTypeChatMsg, m_iChatID = (uint)(lobby.Chat.Count - 1) });
				return true;
			});
		}

		// Copies chat entry iChatID into pvData (at most cubData bytes) and returns the number of bytes copied (0: none).
		public static int GetLobbyChatEntry(CSteamID steamIDLobby, int iChatID, out CSteamID pSteamIDUser, byte[] pvData, int cubData, out EChatEntryType peChatEntryType)
		{
			Session.Require();
			HubState.Chat chat = Hub.Read(st =>
			{
				HubState.Lobby lobby;
				return st.Lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) && iChatID >= 0 && iChatID < lobby.Chat.Count ? lobby.Chat[iChatID] : null;
			});
			pSteamIDUser = chat != null ? new CSteamID(chat.User) : CSteamID.Nil;
			// The entry type is always ChatMsg in this stub; Steam reports each entry's own type.
			peChatEntryType = EChatEntryType.k_EChatEntryTypeChatMsg;
			if (chat == null)
				return 0;
			int n = Math.Min(chat.Body.Length, cubData);
			Array.Copy(chat.Body, pvData, n);
			return n;
		}

		private static string Data(HubState.Lobby lobby, string key)
		{
			string value;
			return lobby.Data.TryGetValue(key, out value) ? value : "";
		}

		private static T Read<T>(CSteamID id, Func<HubState.Lobby, T> read, T missing)
		{
			Session.Require();
			return Hub.Read(st => { HubState.Lobby l; return st.Lobbies.TryGetValue(id.m_SteamID, out l) ? read(l) : missing; });
		}

		// Applies a change if I own the lobby (false otherwise); when it changed something, the members get LobbyDataUpdate_t.
		private static bool OwnerWrite(CSteamID id, Func<HubState.Lobby, bool> change)
		{
			Session s = Session.Require();
			bool ok = Hub.Write(st =>
			{
				HubState.Lobby lobby;
				if (!st.Lobbies.TryGetValue(id.m_SteamID, out lobby) || lobby.Owner != s.Id)
					return false;
				if (change(lobby))
					foreach (ulong member in lobby.Members)
						Session.Post(st, member, new LobbyDataUpdate_t { m_ulSteamIDLobby = lobby.Id, m_ulSteamIDMember = lobby.Id, m_bSuccess = 1 });
				return true;
			});
			if (!ok)
				s.Warn("Lobby " + id + ": only its owner may change its data.");
			return ok;
		}
	}
}
