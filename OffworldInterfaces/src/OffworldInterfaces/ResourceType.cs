namespace OffworldInterfaces {
	/// <summary>
	/// The values are the positions of the entries in the game data; NONE is -1.
	/// </summary>
	public enum ResourceType {
		NONE = -1,
		/// <summary>
		/// Loop starts: the first resource of the data.
		/// </summary>
		FIRST = 0,
	}
}
