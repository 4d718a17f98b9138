// Part of the Steam stand-in (stands in for the Steam client's state for one logged-on user): the account this process
// (or a test's SteamPeer) is logged on as, its registered callbacks, and what it has fetched (lobby search results,
// stats, downloaded leaderboard entries, its app ticket). The static API acts for Session.Current: a SteamPeer while
// the test has activated it, else the process account made by SteamAPI.Init.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Steamworks
{
	internal sealed class Session
	{
		private const ulong IndividualBase = 0x0110000100000000UL; // public universe, individual, desktop instance

		[ThreadStatic] private static Session active;
		private static readonly HashSet<ulong> liveHere = new HashSet<ulong>(); // accounts logged on in this process
		private static long lastHandle;

		internal static Session Process; // made by SteamAPI.Init, dropped by SteamAPI.Shutdown
		internal static uint ProcessApp; // the app the program named to SteamAPI.RestartAppIfNecessary

		public ulong Id;
		public string Name;
		public uint App;
		public HashSet<uint> Owned; // apps this account owns: set only by a test's call (SteamStandIn / SteamPeer)
		public SteamAPIWarningMessageHook_t WarningHook;
		public readonly List<Action<object, ulong>> Handlers = new List<Action<object, ulong>>();
		public readonly List<KeyValuePair<string, string>> LobbyFilters = new List<KeyValuePair<string, string>>();
		public List<ulong> LobbyResults = new List<ulong>();
		public readonly List<ulong> FailedPeers = new List<ulong>(); // P2P peers already reported as unreachable
		public HubState.StatSet Stats; // my stats as read by RequestCurrentStats and changed since
		public bool StatsReceived;
		public readonly Dictionary<ulong, HubState.StatSet> UserStats = new Dictionary<ulong, HubState.StatSet>();
		public readonly Dictionary<ulong, KeyValuePair<LeaderboardEntry_t, int[]>[]> Downloads = new Dictionary<ulong, KeyValuePair<LeaderboardEntry_t, int[]>[]>();
		public readonly List<KeyValuePair<ulong, int>> Avatars = new List<KeyValuePair<ulong, int>>(); // handle-1 -> (account, size)
		public byte[] Ticket;

		public static Session Current { get { return active ?? Process; } }

		public static Session Require()
		{
			Session s = Current;
			if (s == null)
				throw new InvalidOperationException("Steamworks is not initialized.");
			return s;
		}

		public static ulong NewHandle() { return (ulong)Interlocked.Increment(ref lastHandle); }

		// Logs on as the named account, or as "<name> (2)", "(3)"... when a live process already uses it.
		public static Session LogOn(string name, uint app, HashSet<uint> owned)
		{
			Session s = new Session { App = app, Owned = owned };
			Hub.Write(st =>
			{
				Prune(st);
				string candidate = name;
				HubState.Account acc;
				for (int n = 2; ; n++)
				{
					acc = st.Accounts.Values.FirstOrDefault(a => a.Name == candidate);
					if (acc == null || acc.Pid == 0)
						break;
					candidate = name + " (" + n + ")";
				}
				if (acc == null)
				{
					acc = new HubState.Account { Id = IndividualBase | st.NextAccount++, Name = candidate };
					st.Accounts[acc.Id] = acc;
				}
				acc.Pid = Environment.ProcessId;
				acc.App = app;
				s.Id = acc.Id;
				s.Name = acc.Name;
			});
			lock (liveHere)
				liveHere.Add(s.Id);
			return s;
		}

		public void LogOff()
		{
			lock (liveHere)
				liveHere.Remove(Id);
			Hub.Write(st => { HubState.Account a; if (st.Accounts.TryGetValue(Id, out a)) LogOff(st, a); });
			Handlers.Clear();
		}

		public IDisposable Activate() { return new Activation(this); }

		public HubState.Account Me(HubState st)
		{
			HubState.Account a;
			if (!st.Accounts.TryGetValue(Id, out a) || a.Pid == 0)
				throw new InvalidOperationException("Steam account " + Id + " is not logged on.");
			return a;
		}

		public bool OwnsApp(uint app) { lock (Owned) return Owned.Contains(app); }

		// Queues a callback (call 0) or a call result for an account's next RunCallbacks; an offline account gets nothing.
		public static void Post(HubState st, ulong to, object payload, ulong call = 0)
		{
			HubState.Account a;
			if (st.Accounts.TryGetValue(to, out a) && a.Pid != 0)
				a.Events.Add(new HubState.Event { Call = call, Type = payload.GetType().Name, Json = JsonSerializer.Serialize(payload, payload.GetType(), Hub.Json) });
		}

		public SteamAPICall_t PostResult(HubState st, object payload)
		{
			ulong call = NewHandle();
			Post(st, Id, payload, call);
			return new SteamAPICall_t(call);
		}

		// Delivers what was queued for this account before the call; what the handlers queue comes next time.
		public void RunCallbacks()
		{
			if (Hub.Read(st => { HubState.Account a; return st.Accounts.TryGetValue(Id, out a) ? a.Events.Count : 0; }) == 0)
				return;
			List<HubState.Event> events = Hub.Write(st => { HubState.Account a = Me(st); List<HubState.Event> l = a.Events; a.Events = new List<HubState.Event>(); return l; });
			foreach (HubState.Event e in events)
			{
				object payload = JsonSerializer.Deserialize(e.Json, typeof(Session).Assembly.GetType("Steamworks." + e.Type), Hub.Json);
				if (payload is UserStatsReceived_t && ((UserStatsReceived_t)payload).m_steamIDUser.m_SteamID == Id)
					StatsReceived = Stats != null;
				foreach (Action<object, ulong> handler in Handlers.ToArray())
					handler(payload, e.Call);
			}
		}

		public void Warn(string text)
		{
			if (WarningHook != null)
				WarningHook(1, new StringBuilder(text));
		}

		// Logs off the accounts whose process has ended (or, in this process, whose session was dropped).
		public static void Prune(HubState st)
		{
			int me = Environment.ProcessId;
			foreach (HubState.Account a in st.Accounts.Values.Where(a => a.Pid != 0).ToList())
			{
				bool alive;
				if (a.Pid == me)
					lock (liveHere) alive = liveHere.Contains(a.Id);
				else
					alive = ProcessAlive(a.Pid);
				if (!alive)
					LogOff(st, a);
			}
		}

		private static bool ProcessAlive(int pid)
		{
			try { using (System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(pid)) return !p.HasExited; }
			catch (ArgumentException) { return false; }
			catch (InvalidOperationException) { return false; }
		}

		private static void LogOff(HubState st, HubState.Account a)
		{
			foreach (HubState.Lobby lobby in st.Lobbies.Values.Where(l => l.Members.Contains(a.Id)).ToList())
				Leave(st, lobby, a.Id);
			a.Pid = 0;
			a.Events.Clear();
			a.Inbox.Clear();
			a.Accepted.Clear();
			a.Requested.Clear();
		}

		// A member leaves: the others are told; an owner who leaves passes the lobby to the next member; an empty lobby ends.
		public static void Leave(HubState st, HubState.Lobby lobby, ulong user)
		{
			if (!lobby.Members.Remove(user))
				return;
			if (lobby.Members.Count == 0)
			{
				st.Lobbies.Remove(lobby.Id);
				return;
			}
			bool newOwner = lobby.Owner == user;
			if (newOwner)
				lobby.Owner = lobby.Members[0];
			foreach (ulong member in lobby.Members)
			{
				Post(st, member, new LobbyChatUpdate_t { m_ulSteamIDLobby = lobby.Id, m_ulSteamIDUserChanged = user, m_ulSteamIDMakingChange = user, m_rgfChatMemberStateChange = (uint)EChatMemberStateChange.k_EChatMemberStateChangeLeft });
				if (newOwner)
					Post(st, member, new LobbyDataUpdate_t { m_ulSteamIDLobby = lobby.Id, m_ulSteamIDMember = lobby.Id, m_bSuccess = 1 });
			}
		}

		private sealed class Activation : IDisposable
		{
			private readonly Session previous;

			public Activation(Session s) { previous = active; active = s; }

			public void Dispose() { active = previous; }
		}
	}
}
