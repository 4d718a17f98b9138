namespace OffworldInterfaces {
	/// <summary>
	/// The values are the positions of the entries in the game data; NONE is -1.
	/// </summary>
	public enum TechnologyLevelType {
		NONE = -1,
		LEVEL_1 = 0,
	}
}
