namespace OffworldInterfaces {
	/// <summary>
	/// Players are numbered from 0 up to the game's player count.
	/// </summary>
	public enum PlayerType {
		NONE = -1,
		/// <summary>
		/// Not a player: an owner the viewer may not see.
		/// </summary>
		UNKNOWN = -2,
		PLAYER_1 = 0,
	}
}
