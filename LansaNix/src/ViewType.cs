namespace LansaNix {

/// <summary>
/// Kind of a view and of the listener that serves it; crosses to native code as its int value.
/// </summary>
public enum ViewType {
  Standard = 0,
  Browser
}

}
