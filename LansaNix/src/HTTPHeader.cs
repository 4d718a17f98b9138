namespace LansaNix {

/// <summary>
/// One HTTP header as a field/content pair. A struct, so an array of headers can be filled in place
/// without creating its elements first.
/// </summary>
public struct HTTPHeader {
  public string Field;
  public string Content;
}

}
