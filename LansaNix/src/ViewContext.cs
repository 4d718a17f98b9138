/*
 * Managed wrapper around a native view context: every method passes its handle to the matching
 * native entry point and returns what native code returns. Contexts come from
 * ViewContextFactory.CreateViewContext, after which CreateView starts views on the context and the
 * other calls act on the same native object. Whether Dispose deletes the native object depends on
 * the ownership flag given at construction; the factory passes false, so disposing those wrappers
 * only drops the handle.
 */
namespace LansaNix {
public class ViewContext : System.IDisposable {
  /// <summary>
  /// HandleRef ties the native pointer to this wrapper, so the wrapper is not collected while a
  /// native call is still using it; Dispose replaces it with a zero handle.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ViewContext(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ViewContext obj) {
    // A null wrapper becomes a zero handle, so native code receives a null pointer instead of the
    // call throwing here.
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewContext() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock and the zeroed handle make a second call find a zero handle and skip the delete.
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_ViewContext(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

  public virtual bool Uninitialize() {
    bool ret = LansaNix_NativePINVOKE.ViewContext_Uninitialize(swigCPtr);
    return ret;
  }

  public virtual void Update() {
    LansaNix_NativePINVOKE.ViewContext_Update(swigCPtr);
  }

  public virtual void FetchSurfaces() {
    LansaNix_NativePINVOKE.ViewContext_FetchSurfaces(swigCPtr);
  }

  public virtual void CreateView(ViewInfo info, string path, ViewListenerBase listener) {
    LansaNix_NativePINVOKE.ViewContext_CreateView__SWIG_0(swigCPtr, ViewInfo.getCPtr(info), path, ViewListenerBase.getCPtr(listener));
    // Errors raised by native code during the call are held by the interop layer and rethrown here
    // as managed exceptions once the call returns.
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void CreateView(ViewInfo info, string path, ViewListenerBase listener, string scriptToExecute) {
    LansaNix_NativePINVOKE.ViewContext_CreateView__SWIG_1(swigCPtr, ViewInfo.getCPtr(info), path, ViewListenerBase.getCPtr(listener), scriptToExecute);
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void SaveCookies() {
    LansaNix_NativePINVOKE.ViewContext_SaveCookies(swigCPtr);
  }

  public virtual void AddCrossOriginWhitelistEntry(string sourceOrigin, string targetProtocol, string targetDomain, bool allowTargetSubdomains) {
    LansaNix_NativePINVOKE.ViewContext_AddCrossOriginWhitelistEntry(swigCPtr, sourceOrigin, targetProtocol, targetDomain, allowTargetSubdomains);
  }

  public virtual void RemoveCrossOriginWhitelistEntry(string sourceOrigin, string targetProtocol, string targetDomain, bool allowTargetSubdomains) {
    LansaNix_NativePINVOKE.ViewContext_RemoveCrossOriginWhitelistEntry(swigCPtr, sourceOrigin, targetProtocol, targetDomain, allowTargetSubdomains);
  }

  public virtual void ClearCrossOriginWhitelist() {
    LansaNix_NativePINVOKE.ViewContext_ClearCrossOriginWhitelist(swigCPtr);
  }

  public uint GetContextId() {
    uint ret = LansaNix_NativePINVOKE.ViewContext_GetContextId(swigCPtr);
    return ret;
  }

}

}
