/*
 * Wraps a native file-selection request. Managed code reads its parameters, passes chosen paths
 * through Add and calls Finish, each call forwarded directly by handle. Dispose and the finalizer
 * delete the native request only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

public class FileSelectRequest : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FileSelectRequest(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FileSelectRequest obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FileSelectRequest() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_FileSelectRequest(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual FileSelectionParams GetFileSelectionParams() {
    // Each call returns a new wrapper that owns the returned native params object and deletes it
    // on Dispose or finalization.
    FileSelectionParams ret = new FileSelectionParams(LansaNix_NativePINVOKE.FileSelectRequest_GetFileSelectionParams(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Each path goes to native code as soon as it is added; nothing is collected on the managed
  /// side.
  /// </summary>
  public virtual void Add(string fullPath) {
    LansaNix_NativePINVOKE.FileSelectRequest_Add(swigCPtr, fullPath);
  }

  public virtual void Finish() {
    LansaNix_NativePINVOKE.FileSelectRequest_Finish(swigCPtr);
  }

}

}
