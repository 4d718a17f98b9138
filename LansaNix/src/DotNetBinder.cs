/*
 * Wraps a native binder object and forwards raw event and result buffers, plus callback
 * registrations, to it by handle. Disposal follows the same pattern as the other wrappers: the
 * native object is deleted once, and only when this wrapper owns the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

class DotNetBinder : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal DotNetBinder(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DotNetBinder obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DotNetBinder() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_DotNetBinder(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// name, arguments, size and data are passed to native code unchanged; size is sent separately
  /// from the array.
  /// </summary>
  public virtual void RawEvent(string name, uint arguments, uint size, byte[] data) {
    LansaNix_NativePINVOKE.DotNetBinder_RawEvent(swigCPtr, name, arguments, size, data);
  }

  public virtual void RawResult(uint size, byte[] data) {
    LansaNix_NativePINVOKE.DotNetBinder_RawResult(swigCPtr, size, data);
  }

  /// <summary>
  /// Signature that native code uses to report a frame's bindings. binderId echoes the id given at
  /// registration, and isMainFrame arrives as an int.
  /// </summary>
  public delegate void BindingsCallback(uint binderId, int frameId, int isMainFrame);
  /// <summary>
  /// The delegate is handed to native code and no reference to it is kept here, so the caller has
  /// to keep it alive for as long as native code may invoke it.
  /// </summary>
  public virtual void SetBindingsReadyCallback(DotNetBinder.BindingsCallback callback, uint binderId) {
    LansaNix_NativePINVOKE.DotNetBinder_SetBindingsReadyCallback(swigCPtr, callback, binderId);
  }

  public virtual void SetBindingsReleasedCallback(DotNetBinder.BindingsCallback callback, uint binderId) {
    LansaNix_NativePINVOKE.DotNetBinder_SetBindingsReleasedCallback(swigCPtr, callback, binderId);
  }

}

}
