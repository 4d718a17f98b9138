namespace LansaNix {

/// <summary>
/// A native URL request handed to OnURLRequest. All of its accessors are those of URLRequestBase,
/// which wraps the same native pointer.
/// </summary>
public class URLRequest : URLRequestBase {
  internal URLRequest(System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }
}

}
