namespace LansaNix {

/// <summary>
/// The native handle of one binding made with View.BindCall or View.RegisterForEvent; hand it back to
/// UnbindCall or UnregisterFromEvent to remove that binding.
/// </summary>
public struct BoundEventHandle {
  public readonly System.IntPtr Handle;

  internal BoundEventHandle(System.IntPtr handle) {
    Handle = handle;
  }
}

}
