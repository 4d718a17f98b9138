// Part of the Steam stand-in (stands in for the Steam service's back end): everything the accounts share: accounts
// (name, friends, stats per app, the process that is logged on, queued callbacks, P2P inbox and sessions), lobbies
// and leaderboards. Kept by Hub, in memory or as a JSON file in the hub folder. Ownership of apps is never stored here.
using System.Collections.Generic;

namespace Steamworks
{
	internal sealed class HubState
	{
		public long Version;
		public uint NextAccount = 1, NextLobby = 1;
		public ulong NextBoard = 1;
		public Dictionary<ulong, Account> Accounts = new Dictionary<ulong, Account>();
		public Dictionary<ulong, Lobby> Lobbies = new Dictionary<ulong, Lobby>();
		public List<Board> Boards = new List<Board>();

		public sealed class Account
		{
			public ulong Id;
			public string Name;
			public int Pid; // the process logged on as this account, 0 = offline
			public uint App; // the app it runs while logged on
			public List<ulong> Friends = new List<ulong>();
			public Dictionary<uint, StatSet> Stats = new Dictionary<uint, StatSet>();
			public List<Event> Events = new List<Event>();
			public List<Packet> Inbox = new List<Packet>();
			public List<ulong> Accepted = new List<ulong>(); // peers whose P2P packets it reads
			public List<ulong> Requested = new List<ulong>(); // peers whose session request it was told of
		}

		public sealed class StatSet
		{
			public Dictionary<string, int> Ints = new Dictionary<string, int>();
			public Dictionary<string, double> RateCount = new Dictionary<string, double>();
			public Dictionary<string, double> RateSeconds = new Dictionary<string, double>();

			public StatSet Copy()
			{
				StatSet c = new StatSet();
				c.Ints = new Dictionary<string, int>(Ints);
				c.RateCount = new Dictionary<string, double>(RateCount);
				c.RateSeconds = new Dictionary<string, double>(RateSeconds);
				return c;
			}
		}

		// A callback or call result waiting for the account's next RunCallbacks: the struct's type name and its fields as JSON.
		public sealed class Event
		{
			public ulong Call;
			public string Type;
			public string Json;
		}

		public sealed class Packet
		{
			public ulong From;
			public byte[] Data;
		}

		public sealed class Lobby
		{
			public ulong Id, Owner;
			public uint App;
			public int Type, Limit;
			public bool Joinable = true;
			public List<ulong> Members = new List<ulong>();
			public Dictionary<string, string> Data = new Dictionary<string, string>();
			public List<Chat> Chat = new List<Chat>();
		}

		public sealed class Chat
		{
			public ulong User;
			public byte[] Body;
		}

		public sealed class Board
		{
			public ulong Handle;
			public uint App;
			public string Name;
			public int Sort;
			public List<Entry> Entries = new List<Entry>();
		}

		public sealed class Entry
		{
			public ulong User;
			public int Score;
			public int[] Details;
		}
	}
}
