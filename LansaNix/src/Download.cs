/*
 * Wraps a native download object whose methods query its id, URL, file name, referrer, byte counts
 * and state straight from native code on every call. Native teardown is requested through Destroy.
 * Dispose never deletes the object, and this class has no finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

public class Download : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Download(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Download obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// If swigCMemOwn is set, the flag is cleared and MethodAccessException is thrown before the
  /// handle is zeroed. A second call then finds the flag false, zeroes the handle and suppresses
  /// finalization without throwing. For non-owning wrappers, Dispose just drops the handle.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Asks native code to tear down the download. It changes neither swigCPtr nor swigCMemOwn.
  /// </summary>
  public virtual void Destroy() {
    LansaNix_NativePINVOKE.Download_Destroy(swigCPtr);
  }

  public virtual uint GetId() {
    uint ret = LansaNix_NativePINVOKE.Download_GetId(swigCPtr);
    return ret;
  }

  public virtual bool Cancel() {
    bool ret = LansaNix_NativePINVOKE.Download_Cancel(swigCPtr);
    return ret;
  }

  public virtual string GetURL() {
    IntPtr ret = LansaNix_NativePINVOKE.Download_GetURL(swigCPtr);
    // The returned native pointer is converted into a new managed string on each call.
    string ret_managed = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(ret);
    return ret_managed;
  }

  public virtual string GetFilename() {
    IntPtr ret = LansaNix_NativePINVOKE.Download_GetFilename(swigCPtr);
    string ret_managed = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(ret);
    return ret_managed;
  }

  public virtual string GetReferrer() {
    IntPtr ret = LansaNix_NativePINVOKE.Download_GetReferrer(swigCPtr);
    string ret_managed = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(ret);
    return ret_managed;
  }

  public virtual uint GetTotalBytes() {
    uint ret = LansaNix_NativePINVOKE.Download_GetTotalBytes(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Both byte counts are read fresh from native code, so comparing them shows progress only at
  /// that moment.
  /// </summary>
  public virtual uint GetDownloadedBytesSoFar() {
    uint ret = LansaNix_NativePINVOKE.Download_GetDownloadedBytesSoFar(swigCPtr);
    return ret;
  }

  public virtual bool IsComplete() {
    bool ret = LansaNix_NativePINVOKE.Download_IsComplete(swigCPtr);
    return ret;
  }

  public virtual bool IsCancelled() {
    bool ret = LansaNix_NativePINVOKE.Download_IsCancelled(swigCPtr);
    return ret;
  }

  public virtual bool HasFailed() {
    bool ret = LansaNix_NativePINVOKE.Download_HasFailed(swigCPtr);
    return ret;
  }

}

}
