namespace OffworldInterfaces {
	public enum BlackMarketType {
		/// <summary>
		/// With only NONE at -1, a zero value matches no named member.
		/// </summary>
		NONE = -1,
	}
}
