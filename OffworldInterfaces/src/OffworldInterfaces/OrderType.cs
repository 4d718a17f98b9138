namespace OffworldInterfaces {
	/// <summary>
	/// Hard-coded: the orders of the data must come in this order.
	/// </summary>
	public enum OrderType {
		NONE = -1,
		PATENT = 0,
		RESEARCH,
		ESPIONAGE,
		LAUNCH,
		NUM_TYPES,
	}
}
