// Stand-in for the Steamworks id type CSteamID: a 64-bit Steam id (bits 0-31 account number, 32-51 instance,
// 52-55 account type, 56-63 universe). Accounts of the stand-in are individual ids, lobbies chat ids with the lobby flag.
using System;

namespace Steamworks
{
	public struct CSteamID : IEquatable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();

		public ulong m_SteamID;

		public CSteamID(ulong id) { m_SteamID = id; }

		// A well-formed id: public..dev universe, a known account type and an account number.
		public bool IsValid()
		{
			uint universe = (uint)(m_SteamID >> 56), type = (uint)(m_SteamID >> 52) & 0xF;
			uint instance = (uint)(m_SteamID >> 32) & 0xFFFFF, account = (uint)m_SteamID;
			if (universe < 1 || universe > 4 || type < 1 || type > 10)
				return false;
			return account != 0 && (type != 1 || instance <= 4); // individual ids: desktop/console/web instances only
		}

		public void Clear() { m_SteamID = 0; }

		public static explicit operator ulong(CSteamID id) { return id.m_SteamID; }
		public static explicit operator CSteamID(ulong id) { return new CSteamID(id); }
		public static bool operator ==(CSteamID a, CSteamID b) { return a.m_SteamID == b.m_SteamID; }
		public static bool operator !=(CSteamID a, CSteamID b) { return a.m_SteamID != b.m_SteamID; }
		public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
		public override bool Equals(object obj) { return obj is CSteamID && ((CSteamID)obj).m_SteamID == m_SteamID; }
		public override int GetHashCode() { return m_SteamID.GetHashCode(); }
		public override string ToString() { return m_SteamID.ToString(); }
	}
}
