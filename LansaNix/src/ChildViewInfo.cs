/*
 * Wraps a native record that pairs a ViewInfo with a ViewListenerBase, forwarding each property
 * read and write to the native object through swigCPtr.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

using System;
using System.Runtime.InteropServices;

public class ChildViewInfo : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ChildViewInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public ViewInfo NewViewInfo {
    set {
      LansaNix_NativePINVOKE.ChildViewInfo_NewViewInfo_set(swigCPtr, ViewInfo.getCPtr(value));
    } 
    get {
      IntPtr cPtr = LansaNix_NativePINVOKE.ChildViewInfo_NewViewInfo_get(swigCPtr);
      // Each read builds a new non-owning wrapper, so disposing it leaves the native ViewInfo
      // alive; a zero pointer yields null.
      ViewInfo ret = (cPtr == IntPtr.Zero) ? null : new ViewInfo(cPtr, false);
      return ret;
    } 
  }

  public ViewListenerBase Listener {
    set {
      LansaNix_NativePINVOKE.ChildViewInfo_Listener_set(swigCPtr, ViewListenerBase.getCPtr(value));
    } 
    get {
      IntPtr cPtr = LansaNix_NativePINVOKE.ChildViewInfo_Listener_get(swigCPtr);
      ViewListenerBase ret = (cPtr == IntPtr.Zero) ? null : new ViewListenerBase(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// Creates a new native object that this wrapper owns and frees on Dispose or finalization.
  /// </summary>
  public ChildViewInfo() : this(LansaNix_NativePINVOKE.new_ChildViewInfo(), true) {
  }

  internal static HandleRef getCPtr(ChildViewInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ChildViewInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // Only an owning wrapper deletes the native object. The handle is then zeroed, so a second
        // Dispose or the finalizer does nothing.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_ChildViewInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

}
