namespace LansaNix {

/// <summary>
/// Kind of text control that has the focus in the page; passed to OnTextInputTypeChanged as an int.
/// </summary>
public enum TextInputControlType {
  None = 0,
  Text,
  Password
}

}
