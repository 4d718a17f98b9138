namespace LansaNix {

/// <summary>
/// Error reported back to the page for a failed call into bound code; passed to SetScriptError as an int.
/// </summary>
public enum ScriptCallErrorType {
  NoSuchMethod = 0,
  WrongArguments,
  Failed
}

}
