
/// <summary>
/// A popup asking one question, answered with its buttons.
/// </summary>
public class PopupOneLineQuestion : PopupDefault
{
}
