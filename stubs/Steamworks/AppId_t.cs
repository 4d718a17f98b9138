// Stand-in for the Steamworks type AppId_t: an application (game) number.
namespace Steamworks
{
	/// <summary>
	/// Unlike Steamworks.NET, this stub has no Invalid value, IEquatable or IComparable.
	/// </summary>
	public struct AppId_t
	{
		public uint m_AppId;

		public AppId_t(uint value) { m_AppId = value; }

		public static explicit operator uint(AppId_t app) { return app.m_AppId; }
		public static explicit operator AppId_t(uint value) { return new AppId_t(value); }
		public static bool operator ==(AppId_t a, AppId_t b) { return a.m_AppId == b.m_AppId; }
		public static bool operator !=(AppId_t a, AppId_t b) { return a.m_AppId != b.m_AppId; }
		public override bool Equals(object obj) { return obj is AppId_t && ((AppId_t)obj).m_AppId == m_AppId; }
		public override int GetHashCode() { return m_AppId.GetHashCode(); }
		public override string ToString() { return m_AppId.ToString(); }
	}
}
