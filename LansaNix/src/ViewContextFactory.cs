/*
 * Managed wrapper around a native factory that creates view contexts and shared textures. Each
 * CreateViewContext overload hands the given settings, listener and file handler to a native
 * overload. It wraps the returned pointer without ownership and returns null when native code
 * gives a zero pointer. CreateSharedTexture returns an owning handle wrapper and reports the
 * texture surface through an out parameter; DestroySharedTexture and CopySharedSurface take such
 * handles back. Dispose deletes the native factory only when the wrapper was built with ownership.
 */
namespace LansaNix {
public class ViewContextFactory : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ViewContextFactory(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ViewContextFactory obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewContextFactory() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_ViewContextFactory(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

  public virtual ViewContext CreateViewContext(ContextSettingsBase ctxSettings, ContextListener listener, FileHandler fileHandler) {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.ViewContextFactory_CreateViewContext__SWIG_0(swigCPtr, ContextSettingsBase.getCPtr(ctxSettings), ContextListener.getCPtr(listener), FileHandler.getCPtr(fileHandler));
    // Ownership false: disposing the returned ViewContext drops its handle but does not delete the
    // native context.
    ViewContext ret = (cPtr == System.IntPtr.Zero) ? null : new ViewContext(cPtr, false);
    // The pending-exception check runs after the wrapper is built, so when native code raised an
    // error the wrapper in ret is discarded and the exception is thrown instead.
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ViewContext CreateViewContext(ContextSettingsBase ctxSettings, ContextListener listener) {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.ViewContextFactory_CreateViewContext__SWIG_1(swigCPtr, ContextSettingsBase.getCPtr(ctxSettings), ContextListener.getCPtr(listener));
    ViewContext ret = (cPtr == System.IntPtr.Zero) ? null : new ViewContext(cPtr, false);
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ViewContext CreateViewContext(ContextSettingsBase ctxSettings) {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.ViewContextFactory_CreateViewContext__SWIG_2(swigCPtr, ContextSettingsBase.getCPtr(ctxSettings));
    ViewContext ret = (cPtr == System.IntPtr.Zero) ? null : new ViewContext(cPtr, false);
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ViewContext CreateViewContext() {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.ViewContextFactory_CreateViewContext__SWIG_3(swigCPtr);
    ViewContext ret = (cPtr == System.IntPtr.Zero) ? null : new ViewContext(cPtr, false);
    return ret;
  }

  public virtual void Destroy() {
    // Calls the native Destroy on the factory; the wrapper's handle stays set, so Dispose still
    // acts on it afterwards.
    LansaNix_NativePINVOKE.ViewContextFactory_Destroy(swigCPtr);
  }

  public SolrovioHandle CreateSharedTexture(uint width, uint height, out System.IntPtr textureSurface) {
    // The handle wrapper is built with ownership of its native object; textureSurface is filled by
    // native code during this same call.
    SolrovioHandle ret = new SolrovioHandle(LansaNix_NativePINVOKE.ViewContextFactory_CreateSharedTexture(swigCPtr, width, height, out textureSurface), true);
    return ret;
  }

  public bool DestroySharedTexture(SolrovioHandle handle) {
    // The handle's native pointer is passed; a null handle arrives as a zero pointer through
    // getCPtr.
    bool ret = LansaNix_NativePINVOKE.ViewContextFactory_DestroySharedTexture(swigCPtr, SolrovioHandle.getCPtr(handle));
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool CopySharedSurface(SolrovioHandle from, System.IntPtr to) {
    // from goes across as its native handle and to as a raw pointer, unchanged.
    bool ret = LansaNix_NativePINVOKE.ViewContextFactory_CopySharedSurface(swigCPtr, SolrovioHandle.getCPtr(from), to);
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
