namespace OffworldInterfaces {
	public enum VisibilityType {
		NONE = -1,
		/// <summary>
		/// Ordered: HIDDEN < REVEALED < VISIBLE; three shades, which FogOfWarRenderer
		/// indexes by value.
		/// </summary>
		HIDDEN = 0,
		REVEALED,
		VISIBLE,
	}
}
