namespace OffworldInterfaces {
	/// <summary>
	/// Hard-coded: the player options of the data come in this order (4 of them; OptionsSave keeps one flag each).
	/// </summary>
	public enum PlayerOptionType {
		NONE = -1,
		AUTO_SUPPLY_ALL = 0,
		TEAM_SHARE_ALL = 1,
		NewGameScreen = 3,
	}
}
