/*
 * Wraps a native URL request pointer so managed code can read its URL, method, referrer and extra
 * headers, each getter calling its native counterpart through the P/Invoke layer. GetExtraHeaders
 * combines two private native calls, a count and a raw array pointer, and reads the header strings
 * straight out of unmanaged memory. Disposal deletes the native object only when this wrapper owns
 * it, and the finalizer runs the same path.
 */
namespace LansaNix {
public class URLRequestBase : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal URLRequestBase(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(URLRequestBase obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose if the wrapper was never disposed, so an owning wrapper still frees its native
  /// object.
  /// </summary>
  ~URLRequestBase() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete, and the handle is zeroed after it, so a second
          // Dispose finds nothing to delete.
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_URLRequestBase(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Returns null, not an empty array, when the native pointer is zero or the count is zero.
  /// </summary>
  public HTTPHeader[] GetExtraHeaders() {
    HTTPHeader[] extraHeaders = null;
    System.IntPtr headers = GetExtraHeadersPointer();
    // The native count is unsigned and is cast to int here.
    int headersCount = (int)GetExtraHeadersCount();
    if (headers != System.IntPtr.Zero && headersCount != 0)
    {
      extraHeaders = new HTTPHeader[headersCount];

      for (int i = 0; i < headersCount; i++)
      {
        // The native array holds two string pointers per header, field then content, so header i
        // sits at slots 2i and 2i+1; with 8-byte pointers, header 1 reads offsets 16 and 24, and
        // both strings are decoded as ANSI.
        extraHeaders[i].Field = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(
          System.Runtime.InteropServices.Marshal.ReadIntPtr(headers, i * 2 * System.IntPtr.Size));
        extraHeaders[i].Content = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(
          System.Runtime.InteropServices.Marshal.ReadIntPtr(headers, (i * 2 + 1) * System.IntPtr.Size));
      }
    }

    return extraHeaders;
  }

  public virtual string GetURL() {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.URLRequestBase_GetURL(swigCPtr);
    // The native getter returns a wide-string pointer, which the helper turns into a managed
    // string; GetMethod below gets its string marshalled directly.
    string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(cPtr);
    return ret;
  }

  public virtual string GetMethod() {
    string ret = LansaNix_NativePINVOKE.URLRequestBase_GetMethod(swigCPtr);
    return ret;
  }

  public virtual string GetReferrer() {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.URLRequestBase_GetReferrer(swigCPtr);
    string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(cPtr);
    return ret;
  }

  public virtual string GetExtraHeader(string field) {
    string ret = LansaNix_NativePINVOKE.URLRequestBase_GetExtraHeader(swigCPtr, field);
    return ret;
  }

  public virtual int GetExtraHeaderIndex(string field) {
    int ret = LansaNix_NativePINVOKE.URLRequestBase_GetExtraHeaderIndex(swigCPtr, field);
    return ret;
  }

  public virtual bool HasExtraHeader(string field) {
    bool ret = LansaNix_NativePINVOKE.URLRequestBase_HasExtraHeader(swigCPtr, field);
    return ret;
  }

  private uint GetExtraHeadersCount() {
    uint ret = LansaNix_NativePINVOKE.URLRequestBase_GetExtraHeadersCount(swigCPtr);
    return ret;
  }

  private System.IntPtr GetExtraHeadersPointer() {
    System.IntPtr ret = LansaNix_NativePINVOKE.URLRequestBase_GetExtraHeadersPointer(swigCPtr);
    return ret;
  }

}

}
