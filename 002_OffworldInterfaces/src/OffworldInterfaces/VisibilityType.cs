namespace OffworldInterfaces {
	public enum VisibilityType {
		NONE = -1,
		/// <summary>
		/// Ordered: HIDDEN < FOGGED < REVEALED < VISIBLE.
		/// </summary>
		HIDDEN = 0,
		FOGGED,
		REVEALED,
		VISIBLE,
		NOT_LOS = FOGGED,
	}
}
