namespace LansaNix {

/// <summary>
/// The view handed to a BrowserViewListener. It is served by the same native calls as View, on the
/// same native pointer.
/// </summary>
public class BrowserView : View {
  internal BrowserView(System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }
}

}
