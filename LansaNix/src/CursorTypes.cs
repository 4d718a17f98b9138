namespace LansaNix {

/// <summary>
/// Cursor the page asks for; passed to OnCursorChanged as an int from native code.
/// </summary>
public enum CursorTypes {
  Pointer = 0,
  Hand,
  IBeam,
  Wait
}

}
