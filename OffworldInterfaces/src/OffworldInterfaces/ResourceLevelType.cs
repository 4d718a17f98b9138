namespace OffworldInterfaces {
	public enum ResourceLevelType {
		/// <summary>
		/// The data lists the levels from none upward (none, trace, low, medium, high), so 0 is
		/// "no resource" and higher values are richer deposits.
		/// </summary>
		NONE = 0,
		MEDIUM = 3,
	}
}
