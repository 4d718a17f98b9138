/*
 * Wraps a native view pointer and forwards input, sizing, frame, navigation, scripting and IME
 * calls to native code. The constructor builds a Binder for the view, and the public BindCall,
 * RegisterForEvent and unbind methods go through that Binder, while the internal Impl and
 * handle-based overloads reach the native binder. Teardown is split in two: Destroy sends the
 * native destroy at most once, guarded by the destroyed flag, and Dispose calls Destroy and then
 * deletes the native object only if this wrapper owns it. Frame and mouse-query calls report their
 * outcome as ViewErrorType values cast from native ints.
 */
namespace LansaNix {
public class View : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Set by Destroy or MarkAsDestroyed; once true, Destroy no longer calls native code.
  /// </summary>
  private bool destroyed;

  /// <summary>
  /// Created with this view in the constructor, so every binding call on the view is handled by
  /// this one Binder.
  /// </summary>
  internal LansaNix.Binding.Binder Binder;

  internal View(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    Binder = new LansaNix.Binding.Binder(this);
  }

  /// <summary>
  /// Sets the flag without calling native code, so a later Destroy or Dispose skips View_Destroy
  /// for this view.
  /// </summary>
  internal void MarkAsDestroyed()
  {
    destroyed = true;
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(View obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose if the view was never disposed, which also destroys the native view.
  /// </summary>
  ~View() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        // Destroy runs even when the wrapper does not own the native object; its own lock on this
        // object is reentrant, so taking it inside Dispose's lock does not block.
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

  /// <summary>
  /// Returns the handle that UnbindCall later takes; RegisterForEvent pairs with
  /// UnregisterFromEvent in the same way.
  /// </summary>
  public BoundEventHandle BindCall(string name, System.Delegate handler)
  {
    return Binder.BindCall(name, handler);
  }

  public BoundEventHandle RegisterForEvent(string name, System.Delegate handler)
  {
    return Binder.RegisterForEvent(name, handler);
  }

  public void UnregisterFromEvent(BoundEventHandle handle) {
    // Only the raw native handle inside the BoundEventHandle is passed to the Binder.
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
    // Each call makes a new non-owning wrapper, and a zero native pointer gives null.
    ViewContext ret = (cPtr == System.IntPtr.Zero) ? null : new ViewContext(cPtr, false);
    return ret;
  }

  public virtual ViewType GetViewType() {
    ViewType ret = (ViewType)LansaNix_NativePINVOKE.View_GetViewType(swigCPtr);
    return ret;
  }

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

  public virtual void MouseEvent(MouseEventData arg0) {
    LansaNix_NativePINVOKE.View_MouseEvent(swigCPtr, MouseEventData.getCPtr(arg0));
    // After the native call, an exception recorded during it is rethrown here; KeyEvent does the
    // same, while TouchEvent does not check.
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void KeyEvent(KeyEventData arg0) {
    LansaNix_NativePINVOKE.View_KeyEvent(swigCPtr, KeyEventData.getCPtr(arg0));
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Native code reads count entries starting at the pointer of events.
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
  /// The coordinates are passed as given; the names treat them as normalised to the view.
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
    // The two RequestFrame overloads call separate native entry points, one with no time argument
    // and one with the caller's timestamp.
    ViewErrorType ret = (ViewErrorType)LansaNix_NativePINVOKE.View_RequestFrame__SWIG_0(swigCPtr);
    return ret;
  }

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
    // The path getters all receive native wide-string pointers and convert them with the same
    // helper.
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

  /// <summary>
  /// These internal overloads take a raw native handle, unlike the public ones that take a
  /// BoundEventHandle or an object.
  /// </summary>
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
    // The enum is passed as its int value, 0 to 2.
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

  public virtual ImageData CreateImageData(string name, int width, int height, System.IntPtr data, bool flipY) {
    System.IntPtr cPtr = LansaNix_NativePINVOKE.View_CreateImageData(swigCPtr, name, width, height, data, flipY);
    // The returned wrapper does not own the native image data, and a zero pointer gives null.
    ImageData ret = (cPtr == System.IntPtr.Zero) ? null : new ImageData(cPtr, false);
    return ret;
  }

  public virtual int GetAudioData(int streamId, System.IntPtr buffer, int bufferSize, int timeoutMs) {
    // The caller supplies the buffer and its size, and the native int result is returned
    // unchanged.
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
    // Like GetContext, this makes a new non-owning wrapper on each call, or null for a zero
    // pointer.
    DotNetBinder ret = (cPtr == System.IntPtr.Zero) ? null : new DotNetBinder(cPtr, false);
    return ret;
  }

  internal System.IntPtr BindCallImpl(string name, LansaNix.Binding.ManagedCallback callback, int id) {
    // The delegate is marshalled to a function pointer, so it must stay reachable for as long as
    // native code may call it; id is passed along with it.
    System.IntPtr ret = LansaNix_NativePINVOKE.View_BindCallImpl(swigCPtr, name, callback, id);
    return ret;
  }

  internal System.IntPtr RegisterForEventImpl(string name, LansaNix.Binding.ManagedCallback callback, int id) {
    System.IntPtr ret = LansaNix_NativePINVOKE.View_RegisterForEventImpl(swigCPtr, name, callback, id);
    return ret;
  }

  public void DeleteNativeInstance() {
    // Calls native code directly and leaves the pointer, the ownership flag and the destroyed flag
    // unchanged.
    LansaNix_NativePINVOKE.View_DeleteNativeInstance(swigCPtr);
  }

  public void SetCameraSize(int camWidth, int camHeight) {
    LansaNix_NativePINVOKE.View_SetCameraSize(swigCPtr, camWidth, camHeight);
  }

}

}
