namespace OffworldInterfaces {
	/// <summary>
	/// The form of a counted word, chosen by the language from the count.
	/// </summary>
	public enum PluralType {
		SINGULAR = 0,
		PLURAL,
	}
}
