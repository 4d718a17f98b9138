namespace OffworldInterfaces {
	/// <summary>
	/// The values are the positions of the entries in the game data; NONE is -1.
	/// </summary>
	public enum PatentType {
		NONE = -1,
	}
}
