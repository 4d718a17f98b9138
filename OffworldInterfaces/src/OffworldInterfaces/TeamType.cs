namespace OffworldInterfaces {
	/// <summary>
	/// Teams are numbered from 0; NONE is -1.
	/// </summary>
	public enum TeamType {
		NONE = -1,
	}
}
