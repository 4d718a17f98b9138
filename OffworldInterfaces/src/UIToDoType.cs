
/// <summary>
/// The kind of an entry of the HUD's to-do list, sent to the page as an int.
/// </summary>
public enum UIToDoType
{
	DESTROYED,
	EMPTY,
	MUTINY,
	CONSTRUCTING,
	OFF
}
