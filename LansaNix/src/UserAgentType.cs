namespace LansaNix {

/// <summary>
/// Which user agent string a view context sends; stored in the native settings as an int.
/// </summary>
public enum UserAgentType {
  Default = 0,
  Custom
}

}
