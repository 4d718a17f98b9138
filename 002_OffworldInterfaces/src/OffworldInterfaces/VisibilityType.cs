namespace OffworldInterfaces {
	public enum VisibilityType {
		NONE = -1,
		/// <summary>
		/// Ordered: HIDDEN (= FOGGED) < REVEALED < VISIBLE; three shades, which FogOfWarRenderer
		/// indexes by value.
		/// </summary>
		HIDDEN = 0,
		FOGGED = HIDDEN,
		REVEALED,
		VISIBLE,
		NOT_LOS = FOGGED,
	}
}
