namespace OffworldInterfaces {
	public enum BlackMarketType {
		/// <summary>
		/// With only NONE at -1, a zero value matches no named member.
		/// </summary>
		NONE = -1,
		/// <summary>
		/// The first black-market entry of the data.
		/// </summary>
		COMMON = 0,
	}
}
