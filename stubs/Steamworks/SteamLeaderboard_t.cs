// Stand-in for the Steamworks type SteamLeaderboard_t: a leaderboard handle (0 = none).
namespace Steamworks
{
	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;

		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }

		public static explicit operator ulong(SteamLeaderboard_t board) { return board.m_SteamLeaderboard; }
		public static explicit operator SteamLeaderboard_t(ulong value) { return new SteamLeaderboard_t(value); }
		public static bool operator ==(SteamLeaderboard_t a, SteamLeaderboard_t b) { return a.m_SteamLeaderboard == b.m_SteamLeaderboard; }
		public static bool operator !=(SteamLeaderboard_t a, SteamLeaderboard_t b) { return a.m_SteamLeaderboard != b.m_SteamLeaderboard; }
		public override bool Equals(object obj) { return obj is SteamLeaderboard_t && ((SteamLeaderboard_t)obj).m_SteamLeaderboard == m_SteamLeaderboard; }
		public override int GetHashCode() { return m_SteamLeaderboard.GetHashCode(); }
	}
}
