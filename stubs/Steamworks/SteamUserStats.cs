// Stand-in for the Steamworks class SteamUserStats: stats and leaderboards kept in the hub per account and app.
// Stats: RequestCurrentStats reads mine (UserStatsReceived_t); until that arrives Get/Set/Update/Store/Reset fail.
// A stat is an int or an average rate (count / seconds), whichever it was first written as; a name never written
// reads 0. StoreStats saves my changes (UserStatsStored_t); ResetAllStats clears mine at once. Other accounts' stats
// are read after RequestUserStats. Leaderboards: find or create by name, upload (keep best or force, with details),
// download a range of global ranks (1-based, both ends included).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	public static class SteamUserStats
	{
		public static bool RequestCurrentStats()
		{
			Session s = Session.Require();
			Hub.Write(st =>
			{
				s.Stats = Stored(s.Me(st), s.App).Copy();
				Session.Post(st, s.Id, new UserStatsReceived_t { m_nGameID = s.App, m_eResult = EResult.k_EResultOK, m_steamIDUser = new CSteamID(s.Id) });
			});
			return true;
		}

		public static SteamAPICall_t RequestUserStats(CSteamID steamIDUser)
		{
			Session s = Session.Require();
			return Hub.Write(st =>
			{
				HubState.Account a;
				bool known = st.Accounts.TryGetValue(steamIDUser.m_SteamID, out a);
				if (known)
					s.UserStats[a.Id] = Stored(a, s.App).Copy();
				return s.PostResult(st, new UserStatsReceived_t { m_nGameID = s.App, m_eResult = known ? EResult.k_EResultOK : EResult.k_EResultFail, m_steamIDUser = steamIDUser });
			});
		}

		public static bool GetStat(string pchName, out int pData)
		{
			Session s = Session.Require();
			pData = 0;
			return s.StatsReceived && GetInt(s.Stats, pchName, out pData);
		}

		/// <summary>
		/// Any name is accepted here, unlike in Steam, where SetStat fails for a stat the app does
		/// not define. GetStat likewise returns true with 0 for such a name rather than failing.
		/// </summary>
		public static bool SetStat(string pchName, int nData)
		{
			Session s = Session.Require();
			if (!s.StatsReceived || s.Stats.RateCount.ContainsKey(pchName))
				return false;
			s.Stats.Ints[pchName] = nData;
			return true;
		}

		public static bool UpdateAvgRateStat(string pchName, float flCountThisSession, double dSessionLength)
		{
			Session s = Session.Require();
			if (!s.StatsReceived || s.Stats.Ints.ContainsKey(pchName) || dSessionLength <= 0)
				return false;
			double count, seconds;
			s.Stats.RateCount.TryGetValue(pchName, out count);
			s.Stats.RateSeconds.TryGetValue(pchName, out seconds);
			s.Stats.RateCount[pchName] = count + flCountThisSession;
			s.Stats.RateSeconds[pchName] = seconds + dSessionLength;
			return true;
		}

		public static bool StoreStats()
		{
			Session s = Session.Require();
			if (!s.StatsReceived)
				return false;
			Hub.Write(st =>
			{
				s.Me(st).Stats[s.App] = s.Stats.Copy();
				Session.Post(st, s.Id, new UserStatsStored_t { m_nGameID = s.App, m_eResult = EResult.k_EResultOK });
			});
			return true;
		}

		/// <summary>
		/// bAchievementsToo is ignored; in Steam, passing true also clears the account's
		/// achievements.
		/// </summary>
		public static bool ResetAllStats(bool bAchievementsToo)
		{
			Session s = Session.Require();
			if (!s.StatsReceived)
				return false;
			s.Stats = new HubState.StatSet();
			Hub.Write(st => { s.Me(st).Stats[s.App] = new HubState.StatSet(); });
			return true;
		}

		// Another account's stat, or mine once my stats were received.
		public static bool GetUserStat(CSteamID steamIDUser, string pchName, out int pData)
		{
			pData = 0;
			HubState.StatSet stats = UserStats(steamIDUser);
			return stats != null && GetInt(stats, pchName, out pData);
		}

		public static bool GetUserStat(CSteamID steamIDUser, string pchName, out float pData)
		{
			pData = 0;
			HubState.StatSet stats = UserStats(steamIDUser);
			if (stats == null || stats.Ints.ContainsKey(pchName))
				return false;
			double count, seconds;
			stats.RateCount.TryGetValue(pchName, out count);
			stats.RateSeconds.TryGetValue(pchName, out seconds);
			pData = seconds > 0 ? (float)(count / seconds) : 0f;
			return true;
		}

		/// <summary>
		/// The display type is ignored and never stored, while Steam records it on a board it
		/// creates; only the sort method is kept.
		/// </summary>
		public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
		{
			Session s = Session.Require();
			return Hub.Write(st =>
			{
				HubState.Board board = st.Boards.FirstOrDefault(b => b.App == s.App && b.Name == pchLeaderboardName);
				if (board == null)
				{
					board = new HubState.Board { Handle = st.NextBoard++, App = s.App, Name = pchLeaderboardName, Sort = (int)eLeaderboardSortMethod };
					st.Boards.Add(board);
				}
				return s.PostResult(st, new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t(board.Handle), m_bLeaderboardFound = 1 });
			});
		}

		public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
		{
			Session.Require();
			return Hub.Read(st => { HubState.Board b = Board(st, hSteamLeaderboard); return b != null ? b.Name : ""; });
		}

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			Session s = Session.Require();
			return Hub.Write(st =>
			{
				HubState.Board board = Board(st, hSteamLeaderboard);
				if (board == null)
					return s.PostResult(st, new LeaderboardScoreUploaded_t { m_bSuccess = 0, m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore });
				HubState.Entry entry = board.Entries.FirstOrDefault(e => e.User == s.Id);
				bool changed = entry == null || eLeaderboardUploadScoreMethod != ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest || Better(board, nScore, entry.Score);
				if (changed)
				{
					board.Entries.Remove(entry);
					board.Entries.Add(new HubState.Entry { User = s.Id, Score = nScore, Details = (pScoreDetails ?? new int[0]).Take(cScoreDetailsCount).ToArray() });
				}
				return s.PostResult(st, new LeaderboardScoreUploaded_t { m_bSuccess = 1, m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore, m_bScoreChanged = (byte)(changed ? 1 : 0) });
			});
		}

		/// <summary>
		/// eLeaderboardDataRequest is ignored and the range is always of global ranks. In Steam, a
		/// request around the user takes the range relative to the user's own rank, and a friends
		/// request returns only friends.
		/// </summary>
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			Session s = Session.Require();
			return Hub.Write(st =>
			{
				HubState.Board board = Board(st, hSteamLeaderboard);
				List<HubState.Entry> ranked = board == null ? new List<HubState.Entry>()
					: board.Entries.OrderBy(e => board.Sort == (int)ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? (long)e.Score : -(long)e.Score).ToList(); // stable: ties in upload order
				int first = Math.Max(nRangeStart, 1);
				KeyValuePair<LeaderboardEntry_t, int[]>[] range = ranked.Skip(first - 1).Take(Math.Max(nRangeEnd - first + 1, 0)).Select((e, i) =>
					new KeyValuePair<LeaderboardEntry_t, int[]>(new LeaderboardEntry_t { m_steamIDUser = new CSteamID(e.User), m_nGlobalRank = first + i, m_nScore = e.Score, m_cDetails = e.Details.Length }, e.Details)).ToArray();
				ulong handle = Session.NewHandle();
				s.Downloads[handle] = range;
				return s.PostResult(st, new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(handle), m_cEntryCount = range.Length });
			});
		}

		// Entry index of a download; copies at most cDetailsMax of its details.
		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			Session s = Session.Require();
			KeyValuePair<LeaderboardEntry_t, int[]>[] range;
			pLeaderboardEntry = new LeaderboardEntry_t();
			if (!s.Downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out range) || index < 0 || index >= range.Length)
				return false;
			pLeaderboardEntry = range[index].Key;
			if (pDetails != null)
				Array.Copy(range[index].Value, pDetails, Math.Min(Math.Min(cDetailsMax, pDetails.Length), range[index].Value.Length));
			return true;
		}

		private static HubState.StatSet Stored(HubState.Account a, uint app)
		{
			HubState.StatSet stats;
			return a.Stats.TryGetValue(app, out stats) ? stats : new HubState.StatSet();
		}

		private static HubState.StatSet UserStats(CSteamID id)
		{
			Session s = Session.Require();
			HubState.StatSet stats;
			if (id.m_SteamID == s.Id && s.StatsReceived)
				return s.Stats;
			return s.UserStats.TryGetValue(id.m_SteamID, out stats) ? stats : null;
		}

		private static bool GetInt(HubState.StatSet stats, string name, out int value)
		{
			value = 0;
			if (stats.RateCount.ContainsKey(name))
				return false;
			stats.Ints.TryGetValue(name, out value);
			return true;
		}

		private static HubState.Board Board(HubState st, SteamLeaderboard_t handle)
		{
			return st.Boards.FirstOrDefault(b => b.Handle == handle.m_SteamLeaderboard);
		}

		private static bool Better(HubState.Board board, int score, int old)
		{
			return board.Sort == (int)ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? score < old : score > old;
		}
	}
}
