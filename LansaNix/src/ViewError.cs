/*
 * Wraps a native error record holding a code and a message; both properties read and write the
 * native fields directly and keep no managed copy. A record built with the public constructor is
 * owned by the wrapper and deleted on Dispose.
 */
namespace LansaNix {
public class ViewError : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ViewError(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public ViewErrorType ErrorCode {
    set {
      LansaNix_NativePINVOKE.ViewError_ErrorCode_set(swigCPtr, (int)value);
    } 
    get {
      // The cast back does not check the range, so a native code outside Success, Pending and
      // Failure comes back as an unnamed enum value.
      ViewErrorType ret = (ViewErrorType)LansaNix_NativePINVOKE.ViewError_ErrorCode_get(swigCPtr);
      return ret;
    } 
  }
  public string Error {
    set {
      LansaNix_NativePINVOKE.ViewError_Error_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.ViewError_Error_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a new native record and takes ownership of it.
  /// </summary>
  public ViewError() : this(LansaNix_NativePINVOKE.new_ViewError(), true) {
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ViewError obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewError() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_ViewError(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

}

}
