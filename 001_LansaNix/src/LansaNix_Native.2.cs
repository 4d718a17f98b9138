namespace LansaNix {
/// <summary>
/// Wraps a native URL request. Like every wrapper here, it frees the native object only when
/// swigCMemOwn is true.
/// </summary>
public class URLRequestBase : System.IDisposable {
  /// <summary>
  /// The HandleRef keeps this wrapper reachable for the length of each P/Invoke call, so the
  /// finalizer cannot free the native object while a call is using it.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal URLRequestBase(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper is passed to native code as a zero pointer instead of throwing, so native
  /// functions receive null for omitted arguments.
  /// </summary>
  internal static System.Runtime.InteropServices.HandleRef getCPtr(URLRequestBase obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer goes through the same Dispose path, so native memory that is owned is freed even
  /// if Dispose is never called.
  /// </summary>
  ~URLRequestBase() {
    Dispose();
  }

  /// <summary>
  /// Safe to call more than once. The first call clears ownership and zeroes the handle, and later
  /// calls find a zero handle and do nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete call, so nothing re-entering Dispose can delete
          // the same native object twice.
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_URLRequestBase(swigCPtr);
        }
        // The handle is zeroed whether or not the wrapper owned the memory. After this, native
        // calls through this wrapper receive a null pointer.
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      // Once disposed, the finalizer has nothing left to do, so it is suppressed to avoid an extra
      // pass by the garbage collector.
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The native side exposes a flat array of char pointers, with each header stored as a field
  /// pointer followed by a content pointer. For header i, the field is read at offset 2*i pointer
  /// sizes and the content at 2*i+1. With 8-byte pointers, i = 1 reads the field at byte 16 and the
  /// content at byte 24.
  /// </summary>
  public HTTPHeader[] GetExtraHeaders() {
    // Stays null when there are no headers or the pointer is zero, so callers get null rather than
    // an empty array.
    HTTPHeader[] extraHeaders = null;
    System.IntPtr headers = GetExtraHeadersPointer();
    // The native count is unsigned and is cast to int so it can size the array and drive the loop.
    int headersCount = (int)GetExtraHeadersCount();
    // Both checks are needed: a zero pointer with a nonzero count must not be read from, and a
    // zero count needs no allocation.
    if (headers != System.IntPtr.Zero && headersCount != 0)
    {
      extraHeaders = new HTTPHeader[headersCount];

      for (int i = 0; i < headersCount; i++)
      {
        // PtrToStringAnsi copies the bytes into a managed string, so the result does not depend on
        // the native buffer once this method returns.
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
    // The native call returns a pointer to a wide string, and the helper turns it into a managed
    // string.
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
namespace LansaNix {
/// <summary>
/// Wraps a native view. Disposal runs Destroy before the native object is deleted, and the
/// destroyed flag makes sure View_Destroy is issued at most once, whichever path gets there first.
/// </summary>
public class View : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Set either by Destroy or by MarkAsDestroyed. Once it is true, Destroy no longer calls into
  /// native code.
  /// </summary>
  private bool destroyed;

  internal LansaNix.Binding.Binder Binder;

  internal View(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    // The binder is created with the wrapper, so BindCall and RegisterForEvent can be used as soon
    // as the constructor returns.
    Binder = new LansaNix.Binding.Binder(this);
  }

  /// <summary>
  /// Lets internal code record that the native view is already gone. A later Destroy or Dispose
  /// then skips View_Destroy, but Dispose still deletes the wrapper if it owns it.
  /// </summary>
  internal void MarkAsDestroyed()
  {
    destroyed = true;
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(View obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~View() {
    Dispose();
  }

  /// <summary>
  /// Destroy runs first because it still needs the live handle; once swigCPtr is zeroed below,
  /// View_Destroy could no longer be addressed to the right native view.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        Destroy();
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_View(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

  public BoundEventHandle BindCall(string name, System.Delegate handler)
  {
    return Binder.BindCall(name, handler);
  }

  public BoundEventHandle RegisterForEvent(string name, System.Delegate handler)
  {
    return Binder.RegisterForEvent(name, handler);
  }

  /// <summary>
  /// Passes the raw native handle stored in the BoundEventHandle on to the binder.
  /// </summary>
  public void UnregisterFromEvent(BoundEventHandle handle) {
    Binder.UnregisterFromEvent(handle.Handle);
  }

  public void UnbindCall(BoundEventHandle handle) {
    Binder.UnbindCall(handle.Handle);
  }

  public void UnbindObject(object target) {
    Binder.UnbindObject(target);
  }

  public virtual ViewContext GetContext() {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.View_GetContext(swigCPtr);
    // The returned context is not owned: disposing it only zeroes the managed handle and leaves
    // the native context in place. A zero pointer comes back as null.
    ViewContext ret = (cPtr == System.IntPtr.Zero) ? null : new ViewContext(cPtr, false);
    return ret;
  }

  public virtual ViewType GetViewType() {
    ViewType ret = (ViewType)LansaNix_NativePINVOKE.View_GetViewType(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Locks on the same object as Dispose, so a finalizer-driven Dispose and an explicit Destroy
  /// cannot both pass the flag check and call View_Destroy twice.
  /// </summary>
  public virtual void Destroy() {
    lock(this)
    {
      if(!destroyed)
      {
        destroyed = true;
        LansaNix_NativePINVOKE.View_Destroy(swigCPtr);
      }
    }
  }

  public virtual void SetFocus() {
    LansaNix_NativePINVOKE.View_SetFocus(swigCPtr);
  }

  public virtual void KillFocus() {
    LansaNix_NativePINVOKE.View_KillFocus(swigCPtr);
  }

  /// <summary>
  /// The native layer records C++ errors as a pending exception, and that exception is rethrown
  /// here, after the call has returned.
  /// </summary>
  public virtual void MouseEvent(MouseEventData arg0) {
    LansaNix_NativePINVOKE.View_MouseEvent(swigCPtr, MouseEventData.getCPtr(arg0));
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void KeyEvent(KeyEventData arg0) {
    LansaNix_NativePINVOKE.View_KeyEvent(swigCPtr, KeyEventData.getCPtr(arg0));
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The count tells native code how many touch entries to read, starting at the object passed as
  /// events.
  /// </summary>
  public virtual void TouchEvent(TouchEventData events, uint count) {
    LansaNix_NativePINVOKE.View_TouchEvent(swigCPtr, TouchEventData.getCPtr(events), count);
  }

  public virtual void MouseActivate() {
    LansaNix_NativePINVOKE.View_MouseActivate(swigCPtr);
  }

  public virtual int GetWidth() {
    int ret = LansaNix_NativePINVOKE.View_GetWidth(swigCPtr);
    return ret;
  }

  public virtual int GetHeight() {
    int ret = LansaNix_NativePINVOKE.View_GetHeight(swigCPtr);
    return ret;
  }

  public virtual void Resize(uint width, uint height) {
    LansaNix_NativePINVOKE.View_Resize(swigCPtr, width, height);
  }

  /// <summary>
  /// The coordinates are normalized. Completion is polled with HasMouseQueryFinished, and the
  /// result is collected with FetchMouseOnUIQuery.
  /// </summary>
  public virtual void IssueMouseOnUIQuery(float normX, float normY) {
    LansaNix_NativePINVOKE.View_IssueMouseOnUIQuery(swigCPtr, normX, normY);
  }

  public virtual ViewErrorType HasMouseQueryFinished() {
    ViewErrorType ret = (ViewErrorType)LansaNix_NativePINVOKE.View_HasMouseQueryFinished(swigCPtr);
    return ret;
  }

  public virtual void FetchMouseOnUIQuery() {
    LansaNix_NativePINVOKE.View_FetchMouseOnUIQuery(swigCPtr);
  }

  public virtual bool IsMouseOnView() {
    bool ret = LansaNix_NativePINVOKE.View_IsMouseOnView(swigCPtr);
    return ret;
  }

  public virtual void SetClickThroughAlphaThreshold(float threshold) {
    LansaNix_NativePINVOKE.View_SetClickThroughAlphaThreshold(swigCPtr, threshold);
  }

  public virtual float GetClickThroughAlphaThreshold() {
    float ret = LansaNix_NativePINVOKE.View_GetClickThroughAlphaThreshold(swigCPtr);
    return ret;
  }

  public virtual void SetTargetFramerate(int target) {
    LansaNix_NativePINVOKE.View_SetTargetFramerate(swigCPtr, target);
  }

  public virtual int GetTargetFramerate() {
    int ret = LansaNix_NativePINVOKE.View_GetTargetFramerate(swigCPtr);
    return ret;
  }

  public virtual bool IsOnDemand() {
    bool ret = LansaNix_NativePINVOKE.View_IsOnDemand(swigCPtr);
    return ret;
  }

  public virtual ViewErrorType RequestFrame() {
    ViewErrorType ret = (ViewErrorType)LansaNix_NativePINVOKE.View_RequestFrame__SWIG_0(swigCPtr);
    return ret;
  }

  /// <summary>
  /// This overload passes an explicit time value, while the parameterless one leaves the timing to
  /// native code.
  /// </summary>
  public virtual ViewErrorType RequestFrame(double timeSinceArbitraryMoment) {
    ViewErrorType ret = (ViewErrorType)LansaNix_NativePINVOKE.View_RequestFrame__SWIG_1(swigCPtr, timeSinceArbitraryMoment);
    return ret;
  }

  public virtual ViewErrorType PeekFrameReady() {
    ViewErrorType ret = (ViewErrorType)LansaNix_NativePINVOKE.View_PeekFrameReady(swigCPtr);
    return ret;
  }

  public virtual ViewErrorType FetchSurface() {
    ViewErrorType ret = (ViewErrorType)LansaNix_NativePINVOKE.View_FetchSurface(swigCPtr);
    return ret;
  }

  public virtual ViewErrorType DrawSurface() {
    ViewErrorType ret = (ViewErrorType)LansaNix_NativePINVOKE.View_DrawSurface(swigCPtr);
    return ret;
  }

  public virtual bool UsesSharedMemory() {
    bool ret = LansaNix_NativePINVOKE.View_UsesSharedMemory(swigCPtr);
    return ret;
  }

  public virtual bool IsTransparent() {
    bool ret = LansaNix_NativePINVOKE.View_IsTransparent(swigCPtr);
    return ret;
  }

  public virtual bool SupportsClickThrough() {
    bool ret = LansaNix_NativePINVOKE.View_SupportsClickThrough(swigCPtr);
    return ret;
  }

  public virtual void Redraw() {
    LansaNix_NativePINVOKE.View_Redraw(swigCPtr);
  }

  public virtual void DownloadUrl(string path) {
    LansaNix_NativePINVOKE.View_DownloadUrl(swigCPtr, path);
  }

  public virtual void Load(string path) {
    LansaNix_NativePINVOKE.View_Load(swigCPtr, path);
  }

  public virtual void Reload(bool ignoreCache) {
    LansaNix_NativePINVOKE.View_Reload(swigCPtr, ignoreCache);
  }

  public virtual string GetCurentViewPath() {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.View_GetCurentViewPath(swigCPtr);
    string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(cPtr);
    return ret;
  }

  public virtual string GetLastRequestedPath() {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.View_GetLastRequestedPath(swigCPtr);
    string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(cPtr);
    return ret;
  }

  public virtual string GetLastLoadedPath() {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.View_GetLastLoadedPath(swigCPtr);
    string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(cPtr);
    return ret;
  }

  public virtual string GetLastFailedPath() {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.View_GetLastFailedPath(swigCPtr);
    string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(cPtr);
    return ret;
  }

  internal void UnregisterFromEvent(System.IntPtr handle) {
    LansaNix_NativePINVOKE.View_UnregisterFromEvent(swigCPtr, handle);
  }

  internal void UnbindCall(System.IntPtr handle) {
    LansaNix_NativePINVOKE.View_UnbindCall(swigCPtr, handle);
  }

  internal void UnbindObject(System.IntPtr arg0) {
    LansaNix_NativePINVOKE.View_UnbindObject(swigCPtr, arg0);
  }

  public virtual uint GetId() {
    uint ret = LansaNix_NativePINVOKE.View_GetId(swigCPtr);
    return ret;
  }

  public virtual void ExecuteScript(string script) {
    LansaNix_NativePINVOKE.View_ExecuteScript(swigCPtr, script);
  }

  public virtual void TriggerEvent(string eventName) {
    LansaNix_NativePINVOKE.View_TriggerEvent(swigCPtr, eventName);
  }

  public virtual void ReplyToJavaScriptMessage(bool success, string userInput) {
    LansaNix_NativePINVOKE.View_ReplyToJavaScriptMessage(swigCPtr, success, userInput);
  }

  public virtual void AuthCredentialsResponse(string username, string password, bool success) {
    LansaNix_NativePINVOKE.View_AuthCredentialsResponse(swigCPtr, username, password, success);
  }

  public virtual void SetScriptError(ScriptCallErrorType error, string message) {
    LansaNix_NativePINVOKE.View_SetScriptError(swigCPtr, (int)error, message);
  }

  public virtual void InterceptURLRequests(bool intercept) {
    LansaNix_NativePINVOKE.View_InterceptURLRequests(swigCPtr, intercept);
  }

  public virtual void IMEActivate(bool active) {
    LansaNix_NativePINVOKE.View_IMEActivate(swigCPtr, active);
  }

  public virtual bool IMEIsActive() {
    bool ret = LansaNix_NativePINVOKE.View_IMEIsActive(swigCPtr);
    return ret;
  }

  public virtual bool IMESetComposition(string composition, uint cursorPos, uint targetStart, uint targetEnd) {
    bool ret = LansaNix_NativePINVOKE.View_IMESetComposition(swigCPtr, composition, cursorPos, targetStart, targetEnd);
    return ret;
  }

  public virtual bool IMEConfirmComposition(string composition) {
    bool ret = LansaNix_NativePINVOKE.View_IMEConfirmComposition(swigCPtr, composition);
    return ret;
  }

  public virtual bool IMECancelComposition() {
    bool ret = LansaNix_NativePINVOKE.View_IMECancelComposition(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The returned ImageData is not owned by the wrapper, so disposing it does not free the native
  /// image. A zero pointer comes back as null.
  /// </summary>
  public virtual ImageData CreateImageData(string name, int width, int height, System.IntPtr data, bool flipY) {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.View_CreateImageData(swigCPtr, name, width, height, data, flipY);
    ImageData ret = (cPtr == System.IntPtr.Zero) ? null : new ImageData(cPtr, false);
    return ret;
  }

  public virtual int GetAudioData(int streamId, System.IntPtr buffer, int bufferSize, int timeoutMs) {
    int ret = LansaNix_NativePINVOKE.View_GetAudioData(swigCPtr, streamId, buffer, bufferSize, timeoutMs);
    return ret;
  }

  public virtual void SetZoomLevel(double zoomLevel) {
    LansaNix_NativePINVOKE.View_SetZoomLevel(swigCPtr, zoomLevel);
  }

  public virtual void SetMasterVolume(double volume) {
    LansaNix_NativePINVOKE.View_SetMasterVolume(swigCPtr, volume);
  }

  internal DotNetBinder GetBinder() {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.View_GetBinder(swigCPtr);
    // The returned binder is not owned, so disposing it leaves the native binder alive.
    DotNetBinder ret = (cPtr == System.IntPtr.Zero) ? null : new DotNetBinder(cPtr, false);
    return ret;
  }

  /// <summary>
  /// The callback delegate goes to native code as a function pointer, and the returned pointer is
  /// the handle that UnbindCall later accepts.
  /// </summary>
  internal System.IntPtr BindCallImpl(string name, LansaNix.Binding.ManagedCallback callback, int id) {
    System.IntPtr ret = LansaNix_NativePINVOKE.View_BindCallImpl(swigCPtr, name, callback, id);
    return ret;
  }

  internal System.IntPtr RegisterForEventImpl(string name, LansaNix.Binding.ManagedCallback callback, int id) {
    System.IntPtr ret = LansaNix_NativePINVOKE.View_RegisterForEventImpl(swigCPtr, name, callback, id);
    return ret;
  }

  /// <summary>
  /// Calls native deletion directly. It does not clear swigCPtr or swigCMemOwn.
  /// </summary>
  public void DeleteNativeInstance() {
    LansaNix_NativePINVOKE.View_DeleteNativeInstance(swigCPtr);
  }

  public void SetCameraSize(int camWidth, int camHeight) {
    LansaNix_NativePINVOKE.View_SetCameraSize(swigCPtr, camWidth, camHeight);
  }

}

}
namespace LansaNix {
/// <summary>
/// Contexts returned by View.GetContext and ViewContextFactory.CreateViewContext are wrapped
/// without ownership, so Dispose does not delete the native context for them.
/// </summary>
public class ViewContext : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ViewContext(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ViewContext obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewContext() {
    Dispose();
  }

  public virtual void Dispose() {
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

  /// <summary>
  /// The info and listener wrappers are passed as raw pointers, and a null listener becomes a zero
  /// pointer.
  /// </summary>
  public virtual void CreateView(ViewInfo info, string path, ViewListenerBase listener) {
    LansaNix_NativePINVOKE.ViewContext_CreateView__SWIG_0(swigCPtr, ViewInfo.getCPtr(info), path, ViewListenerBase.getCPtr(listener));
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

  /// <summary>
  /// The pending native exception is checked only after the result has been wrapped. If it is
  /// thrown, the wrapper is dropped, and because it does not own the native context, dropping it
  /// frees nothing.
  /// </summary>
  public virtual ViewContext CreateViewContext(ContextSettingsBase ctxSettings, ContextListener listener, FileHandler fileHandler) {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.ViewContextFactory_CreateViewContext__SWIG_0(swigCPtr, ContextSettingsBase.getCPtr(ctxSettings), ContextListener.getCPtr(listener), FileHandler.getCPtr(fileHandler));
    ViewContext ret = (cPtr == System.IntPtr.Zero) ? null : new ViewContext(cPtr, false);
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

  /// <summary>
  /// Unlike the other overloads, this one does not check for a pending native exception.
  /// </summary>
  public virtual ViewContext CreateViewContext() {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.ViewContextFactory_CreateViewContext__SWIG_3(swigCPtr);
    ViewContext ret = (cPtr == System.IntPtr.Zero) ? null : new ViewContext(cPtr, false);
    return ret;
  }

  public virtual void Destroy() {
    LansaNix_NativePINVOKE.ViewContextFactory_Destroy(swigCPtr);
  }

  /// <summary>
  /// The handle wrapper takes ownership (true), so it frees the native handle on disposal.
  /// textureSurface is filled in by the native call.
  /// </summary>
  public SolrovioHandle CreateSharedTexture(uint width, uint height, out System.IntPtr textureSurface) {
    SolrovioHandle ret = new SolrovioHandle(LansaNix_NativePINVOKE.ViewContextFactory_CreateSharedTexture(swigCPtr, width, height, out textureSurface), true);
    return ret;
  }

  /// <summary>
  /// Takes the handle by its native pointer, and a null handle is passed as zero.
  /// </summary>
  public bool DestroySharedTexture(SolrovioHandle handle) {
    bool ret = LansaNix_NativePINVOKE.ViewContextFactory_DestroySharedTexture(swigCPtr, SolrovioHandle.getCPtr(handle));
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool CopySharedSurface(SolrovioHandle from, System.IntPtr to) {
    bool ret = LansaNix_NativePINVOKE.ViewContextFactory_CopySharedSurface(swigCPtr, SolrovioHandle.getCPtr(from), to);
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace LansaNix {
/// <summary>
/// The public constructor owns its native object, so Dispose or the finalizer deletes it.
/// </summary>
public class ViewError : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ViewError(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Reads and writes go straight to the native struct each time, and the enum is passed as an int.
  /// </summary>
  public ViewErrorType ErrorCode {
    set {
      LansaNix_NativePINVOKE.ViewError_ErrorCode_set(swigCPtr, (int)value);
    } 
    get {
      ViewErrorType ret = (ViewErrorType)LansaNix_NativePINVOKE.ViewError_ErrorCode_get(swigCPtr);
      return ret;
    } 
  }
  /// <summary>
  /// Each get builds a new managed string from the native field.
  /// </summary>
  public string Error {
    set {
      LansaNix_NativePINVOKE.ViewError_Error_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.ViewError_Error_get(swigCPtr);
      return ret;
    } 
  }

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
namespace LansaNix {
/// <summary>
/// Settings passed to CreateView. The public constructor allocates and owns the native struct, and
/// every property reads or writes that struct directly, with no managed copy.
/// </summary>
public class ViewInfo : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ViewInfo(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Owned (true), so disposal deletes the native ViewInfo. Views created from it do not share this
  /// wrapper's lifetime.
  /// </summary>
  public ViewInfo() : this(LansaNix_NativePINVOKE.new_ViewInfo(), true) {
  }

  public int Width {
    set {
      LansaNix_NativePINVOKE.ViewInfo_Width_set(swigCPtr, value);
    } 
    get {
      int ret = LansaNix_NativePINVOKE.ViewInfo_Width_get(swigCPtr);
      return ret;
    } 
  }
  public int Height {
    set {
      LansaNix_NativePINVOKE.ViewInfo_Height_set(swigCPtr, value);
    } 
    get {
      int ret = LansaNix_NativePINVOKE.ViewInfo_Height_get(swigCPtr);
      return ret;
    } 
  }
  public bool UsesSharedMemory {
    set {
      LansaNix_NativePINVOKE.ViewInfo_UsesSharedMemory_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_UsesSharedMemory_get(swigCPtr);
      return ret;
    } 
  }
  public bool SupportClickThrough {
    set {
      LansaNix_NativePINVOKE.ViewInfo_SupportClickThrough_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_SupportClickThrough_get(swigCPtr);
      return ret;
    } 
  }
  public float ClickThroughAlphaThreshold {
    set {
      LansaNix_NativePINVOKE.ViewInfo_ClickThroughAlphaThreshold_set(swigCPtr, value);
    } 
    get {
      float ret = LansaNix_NativePINVOKE.ViewInfo_ClickThroughAlphaThreshold_get(swigCPtr);
      return ret;
    } 
  }
  public bool IsTransparent {
    set {
      LansaNix_NativePINVOKE.ViewInfo_IsTransparent_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_IsTransparent_get(swigCPtr);
      return ret;
    } 
  }
  public int TargetFrameRate {
    set {
      LansaNix_NativePINVOKE.ViewInfo_TargetFrameRate_set(swigCPtr, value);
    } 
    get {
      int ret = LansaNix_NativePINVOKE.ViewInfo_TargetFrameRate_get(swigCPtr);
      return ret;
    } 
  }
  public bool IsOnDemand {
    set {
      LansaNix_NativePINVOKE.ViewInfo_IsOnDemand_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_IsOnDemand_get(swigCPtr);
      return ret;
    } 
  }
  public bool ControlTimeOnDemand {
    set {
      LansaNix_NativePINVOKE.ViewInfo_ControlTimeOnDemand_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_ControlTimeOnDemand_get(swigCPtr);
      return ret;
    } 
  }
  public bool ForceSoftwareRendering {
    set {
      LansaNix_NativePINVOKE.ViewInfo_ForceSoftwareRendering_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_ForceSoftwareRendering_get(swigCPtr);
      return ret;
    } 
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ViewInfo obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_ViewInfo(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

}

}
