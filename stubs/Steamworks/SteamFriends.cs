// Stand-in for the Steamworks class SteamFriends: my persona name, my friends (made by SteamStandIn.MakeFriends), the
// names, online state, game and lobby of any account in the hub, and avatar handles (see SteamUtils).
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	public static class SteamFriends
	{
		public static string GetPersonaName() { return Session.Require().Name; }

		/// <summary>
		/// The flags argument is ignored in this stub, which counts every friend made by
		/// SteamStandIn.MakeFriends; Steam counts only the friends that match the flags.
		/// </summary>
		public static int GetFriendCount(EFriendFlags iFriendFlags)
		{
			Session s = Session.Require();
			return Hub.Read(st => s.Me(st).Friends.Count);
		}

		/// <summary>
		/// The flags are ignored here as well, so the index runs over the same whole list that
		/// GetFriendCount counts.
		/// </summary>
		public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags)
		{
			Session s = Session.Require();
			return Hub.Read(st =>
			{
				List<ulong> friends = s.Me(st).Friends;
				return iFriend >= 0 && iFriend < friends.Count ? new CSteamID(friends[iFriend]) : CSteamID.Nil;
			});
		}

		public static bool GetFriendGamePlayed(CSteamID steamIDFriend, out FriendGameInfo_t pFriendGameInfo)
		{
			Session.Require();
			FriendGameInfo_t info = new FriendGameInfo_t();
			bool playing = Hub.Read(st =>
			{
				HubState.Account a;
				if (!st.Accounts.TryGetValue(steamIDFriend.m_SteamID, out a) || a.Pid == 0 || a.App == 0)
					return false;
				info.m_gameID = new CGameID(new AppId_t(a.App));
				HubState.Lobby lobby = st.Lobbies.Values.FirstOrDefault(l => l.Members.Contains(a.Id));
				info.m_steamIDLobby = lobby != null ? new CSteamID(lobby.Id) : CSteamID.Nil;
				return true;
			});
			pFriendGameInfo = info;
			return playing;
		}

		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			Session.Require();
			return Hub.Read(st => { HubState.Account a; return st.Accounts.TryGetValue(steamIDFriend.m_SteamID, out a) ? a.Name : ""; });
		}

		public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend)
		{
			Session.Require();
			return Hub.Read(st =>
			{
				HubState.Account a;
				return st.Accounts.TryGetValue(steamIDFriend.m_SteamID, out a) && a.Pid != 0 ? EPersonaState.k_EPersonaStateOnline : EPersonaState.k_EPersonaStateOffline;
			});
		}

		public static EFriendRelationship GetFriendRelationship(CSteamID steamIDFriend)
		{
			Session s = Session.Require();
			return Hub.Read(st => s.Me(st).Friends.Contains(steamIDFriend.m_SteamID)) ? EFriendRelationship.k_EFriendRelationshipFriend : EFriendRelationship.k_EFriendRelationshipNone;
		}

		public static int GetSmallFriendAvatar(CSteamID steamIDFriend) { return Avatar(steamIDFriend, 32); }

		public static int GetMediumFriendAvatar(CSteamID steamIDFriend) { return Avatar(steamIDFriend, 64); }

		public static int GetLargeFriendAvatar(CSteamID steamIDFriend) { return Avatar(steamIDFriend, 184); }

		// An image handle (1-based, kept per session) for a known account's avatar of that size; 0 for an unknown account.
		private static int Avatar(CSteamID id, int size)
		{
			Session s = Session.Require();
			if (!Hub.Read(st => st.Accounts.ContainsKey(id.m_SteamID)))
				return 0;
			KeyValuePair<ulong, int> key = new KeyValuePair<ulong, int>(id.m_SteamID, size);
			int index = s.Avatars.IndexOf(key);
			if (index < 0)
			{
				s.Avatars.Add(key);
				index = s.Avatars.Count - 1;
			}
			return index + 1;
		}
	}
}
