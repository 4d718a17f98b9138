namespace OffworldInterfaces {
	/// <summary>
	/// Hard-coded: the languages of the data come in this order.
	/// </summary>
	public enum LanguageType {
		ENGLISH = 0,
		GERMAN,
		RUSSIAN,
		FRENCH,
		SPANISH,
		KOREAN,
		POLISH,
		BRAZILIAN,
		CHINESE,
		TEXT_DEBUG,
		NUM_TYPES
	}
}
