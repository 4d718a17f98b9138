// Part of the Steam stand-in (stands in for what a Steam user does outside the game: buy it, make friends, open the
// overlay) and its settings. TEST-FACING ONLY: the program, the host and the settings never call the members below
// that set ownership; nothing reads ownership from the environment, a file or a setting.
using System;
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
	public static class SteamStandIn
	{
		internal static readonly HashSet<uint> ProcessOwned = new HashSet<uint>();
		private static TimeSpan clockOffset;

		// Where the hub keeps its shared state (see Hub): $STEAM_STANDIN_HUB, else <temp>/steam-standin-hub; null keeps it
		// in this process. Set it before SteamAPI.Init.
		public static string HubFolder { get; set; } = Environment.GetEnvironmentVariable("STEAM_STANDIN_HUB") ?? Path.Combine(Path.GetTempPath(), "steam-standin-hub");

		// TEST ONLY: makes this process's account own (or no longer own) the app. Only a test calls it.
		public static void SetAppOwnedForTest(uint appId, bool owned)
		{
			lock (ProcessOwned)
			{
				if (owned)
					ProcessOwned.Add(appId);
				else
					ProcessOwned.Remove(appId);
			}
		}

		internal static bool ProcessOwnsApp(uint appId) { lock (ProcessOwned) return ProcessOwned.Contains(appId); }

		// TEST ONLY: sets the service clock (SteamUtils.GetServerRealTime, ticket issue times); it runs on from there.
		public static void SetServerTimeForTest(DateTime utc) { clockOffset = utc.ToUniversalTime() - DateTime.UtcNow; }

		internal static uint ServerTime() { return (uint)new DateTimeOffset(DateTime.UtcNow + clockOffset).ToUnixTimeSeconds(); }

		// TEST ONLY: makes two accounts friends of each other.
		public static void MakeFriends(CSteamID a, CSteamID b)
		{
			Hub.Write(st =>
			{
				if (!st.Accounts[a.m_SteamID].Friends.Contains(b.m_SteamID))
					st.Accounts[a.m_SteamID].Friends.Add(b.m_SteamID);
				if (!st.Accounts[b.m_SteamID].Friends.Contains(a.m_SteamID))
					st.Accounts[b.m_SteamID].Friends.Add(a.m_SteamID);
			});
		}

		// TEST ONLY: the current account's user picks "Join game" on a friend in the overlay: the overlay opens, the game
		// gets GameLobbyJoinRequested_t for the lobby the friend is in, the overlay closes. False if the friend is in none.
		public static bool JoinFriendFromOverlay(CSteamID friend)
		{
			Session s = Session.Require();
			return Hub.Write(st =>
			{
				foreach (HubState.Lobby lobby in st.Lobbies.Values)
				{
					if (!lobby.Members.Contains(friend.m_SteamID))
						continue;
					Session.Post(st, s.Id, new GameOverlayActivated_t { m_bActive = 1 });
					Session.Post(st, s.Id, new GameLobbyJoinRequested_t { m_steamIDLobby = new CSteamID(lobby.Id), m_steamIDFriend = friend });
					Session.Post(st, s.Id, new GameOverlayActivated_t { m_bActive = 0 });
					return true;
				}
				return false;
			});
		}
	}
}
