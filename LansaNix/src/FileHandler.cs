/*
 * Lets managed code serve file reads and writes that native code requests. The public constructor
 * creates an owned native handler, then connects two delegates so native calls land in
 * SwigDirectorReadFile and SwigDirectorWriteFile. Those methods wrap the raw pointers in
 * non-owning objects and call the virtual ReadFile and WriteFile, which subclasses override to do
 * the work; the base versions do nothing. The pointer is registered with UnmanagedReference after
 * connecting and unregistered at the start of Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

public class FileHandler : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FileHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public FileHandler() : this(LansaNix_NativePINVOKE.new_FileHandler(), true) {
    // Must run after the native object exists, because the delegates are attached through
    // swigCPtr.
    SwigDirectorConnect();
    UnmanagedReference.Register(swigCPtr);
  }

  internal static HandleRef getCPtr(FileHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FileHandler() {
    Dispose();
  }

  public virtual void Dispose() {
    // Runs outside the lock and on every call, including repeat calls made after the handle is
    // already zero.
    UnmanagedReference.Unregister(swigCPtr);
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_FileHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Empty default for a subclass to override. request or response is null when native code passes
  /// a null pointer.
  /// </summary>
  public virtual void ReadFile(string url, URLRequestBase request, ResourceResponse response) {
  }

  public virtual void WriteFile(string url, ResourceData resource) {
  }

  private void SwigDirectorConnect() {
    // The delegates are stored in fields so they stay reachable while native code holds them; a
    // local would let the garbage collector reclaim them.
    swigDelegate0 = new SwigDelegateFileHandler_0(SwigDirectorReadFile);
    swigDelegate1 = new SwigDelegateFileHandler_1(SwigDirectorWriteFile);
    LansaNix_NativePINVOKE.FileHandler_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName,
        System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(FileHandler));
    return hasDerivedMethod;
  }

  private void SwigDirectorReadFile(string url, IntPtr request, IntPtr response) {
    // The wrappers are created with ownership false, so disposing them does not free the native
    // request or response.
    ReadFile(url, (request == IntPtr.Zero) ? null : new URLRequestBase(request, false), (response == IntPtr.Zero) ? null : new ResourceResponse(response, false));
  }

  private void SwigDirectorWriteFile(string url, IntPtr resource) {
    // A null native pointer becomes a null ResourceData argument.
    WriteFile(url, (resource == IntPtr.Zero) ? null : new ResourceData(resource, false));
  }

  internal delegate void SwigDelegateFileHandler_0(string url, IntPtr request, IntPtr response);
  internal delegate void SwigDelegateFileHandler_1(string url, IntPtr resource);

  private SwigDelegateFileHandler_0 swigDelegate0;
  private SwigDelegateFileHandler_1 swigDelegate1;

  private static Type[] swigMethodTypes0 = new Type[] { typeof(string), typeof(URLRequestBase), typeof(ResourceResponse) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(string), typeof(ResourceData) };
}

}
