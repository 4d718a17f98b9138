namespace LansaNix {

/// <summary>
/// Lowest level of native log messages that reach the log handler; passed to InitializeLansaNix as an int.
/// </summary>
public enum Severity {
  Trace = 0,
  Debug,
  Info,
  Warning,
  Error
}

}
