namespace LansaNix {

/// <summary>
/// Kind of file dialog the page requests; read from the native FileSelectionParams as an int.
/// </summary>
public enum FileSelectionMode {
  Open = 0,
  OpenMultiple,
  Save
}

}
