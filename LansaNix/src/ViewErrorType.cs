namespace LansaNix {

/// <summary>
/// Result of the frame, surface and mouse-query calls of a view; crosses to native code as its int value.
/// </summary>
public enum ViewErrorType {
  Success = 0,
  Pending,
  Failure
}

}
