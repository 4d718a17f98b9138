/*
 * Bridges a native browser-view listener into managed code so that native callbacks arrive as .NET
 * events. The public constructor creates the native listener, hands it one managed delegate per
 * callback, and registers its handle. When native code invokes a callback, a private forwarding
 * method turns raw pointers and ints into managed wrappers and enums. It then calls the matching
 * virtual On* method, which raises the event if anyone has subscribed. For GetViewListenerType,
 * CreateSurface and DestroySurface, reflection checks whether a subclass overrides the method, and
 * that result picks the native entry point. Dispose unregisters the handle and deletes the native
 * object only when this wrapper owns it.
 */
namespace LansaNix {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Subclasses may override the On* methods instead of subscribing to events. Overriding
/// GetViewListenerType, CreateSurface or DestroySurface also changes which native entry points and
/// delegates are used.
/// </summary>
public class BrowserViewListener : BrowserViewListenerBase {
  /// <summary>
  /// Holds the native pointer for this listener. HandleRef keeps this managed object reachable for
  /// the length of each P/Invoke call that receives it. Dispose resets it to a zero handle.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the upcast pointer, while this class keeps the original. cMemoryOwn
  /// decides whether Dispose deletes the native object; wrappers made for callback arguments use
  /// false.
  /// </summary>
  internal BrowserViewListener(IntPtr cPtr, bool cMemoryOwn) : base(LansaNix_NativePINVOKE.BrowserViewListener_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }
  /// <summary>
  /// Raised by Release() rather than by a method of the same name. As with every event below, it
  /// fires only when it has at least one handler and is otherwise ignored.
  /// </summary>
  public event LansaNix_Release ReleaseEvent;
  public event LansaNix_OnViewCreated ViewCreated;
  public event LansaNix_OnDraw Draw;
  public event LansaNix_OnFinishLoad FinishLoad;
  public event LansaNix_OnFailLoad FailLoad;
  public event LansaNix_OnURLRequest URLRequest;
  public event LansaNix_OnReadyForBindings ReadyForBindings;
  public event LansaNix_OnBindingsReleased BindingsReleased;
  public event LansaNix_OnStartLoading StartLoading;
  public event LansaNix_OnStopLoading StopLoading;
  public event LansaNix_OnNavigateTo NavigateTo;
  public event LansaNix_OnError Error;
  public event LansaNix_OnScriptMessage ScriptMessage;
  public event LansaNix_OnCursorChanged CursorChanged;
  public event LansaNix_OnCallback Callback;
  public event LansaNix_OnJavaScriptMessage JavaScriptMessage;
  /// <summary>
  /// AuthSubscribersCount reports how many handlers this event holds.
  /// </summary>
  public event LansaNix_OnGetAuthCredentials GetAuthCredentials;
  public event LansaNix_OnCertificateError CertificateError;
  public event LansaNix_OnRequestMediaStream RequestMediaStream;
  public event LansaNix_OnTextInputTypeChanged TextInputTypeChanged;
  public event LansaNix_OnCaretRectChanged CaretRectChanged;
  public event LansaNix_OnIMEShouldCancelComposition IMEShouldCancelComposition;
  public event LansaNix_OnHistoryObtained HistoryObtained;
  public event LansaNix_OnFileSelectRequest FileSelectRequest;
  public event LansaNix_OnAudioStreamCreated AudioStreamCreated;
  public event LansaNix_OnAudioStreamPlay AudioStreamPlay;
  public event LansaNix_OnAudioStreamPause AudioStreamPause;
  public event LansaNix_OnAudioStreamClose AudioStreamClose;

  /// <summary>
  /// The order matters: the native object is created as owned, then the delegates are connected so
  /// callbacks can reach this instance, and only then is the pointer registered with
  /// UnmanagedReference.
  /// </summary>
  public BrowserViewListener() : this(LansaNix_NativePINVOKE.new_BrowserViewListener(), true) {
    SwigDirectorConnect();
    UnmanagedReference.Register(swigCPtr);
  }

  /// <summary>
  /// A null listener maps to a zero HandleRef, so native calls receive a null pointer rather than a
  /// managed exception. A disposed listener also yields a zero handle, because Dispose clears
  /// swigCPtr.
  /// </summary>
  internal static HandleRef getCPtr(BrowserViewListener obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs the same path as an explicit Dispose. Dispose calls GC.SuppressFinalize, so
  /// a listener disposed by hand is not finalized afterward.
  /// </summary>
  ~BrowserViewListener() {
    Dispose();
  }

  /// <summary>
  /// Unregister runs before the lock and on every call, including repeated calls. Inside the lock,
  /// the native delete happens at most once, because ownership is cleared before
  /// delete_BrowserViewListener is called. The handle is zeroed whether or not the object was
  /// owned. base.Dispose runs on each call.
  /// </summary>
  public override void Dispose() {
    UnmanagedReference.Unregister(swigCPtr);
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_BrowserViewListener(swigCPtr);
        }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Returns 0 when no handler is attached, otherwise the length of the invocation list. For
  /// example, subscribing two handlers gives 2. The same handler added twice appears twice in the
  /// list and counts twice.
  /// </summary>
  public int AuthSubscribersCount() {
    if (GetAuthCredentials == null)
      return 0;
    else
      return GetAuthCredentials.GetInvocationList().Length;
  }

  public override ViewType GetViewListenerType() {
    // A subclass override, found through the empty parameter list in swigMethodTypes1, routes the
    // call to the native Explicit entry point; otherwise the plain native entry point is called.
    // The native int result is cast to ViewType.
    ViewType ret = (ViewType)(SwigDerivedClassHasMethod("GetViewListenerType", swigMethodTypes1) ? LansaNix_NativePINVOKE.BrowserViewListener_GetViewListenerTypeSwigExplicitBrowserViewListener(swigCPtr) : LansaNix_NativePINVOKE.BrowserViewListener_GetViewListenerType(swigCPtr));
    return ret;
  }

  public override void Release() {
    // Parameterless callback: it just raises ReleaseEvent. The native side frees nothing here.
    if (ReleaseEvent != null) ReleaseEvent();
  }

  public override void OnViewCreated(View view) {
    // view is null when the native pointer was zero; see SwigDirectorOnViewCreated.
    if (ViewCreated != null) ViewCreated(view);
  }

  public override void OnDraw(SolrovioHandle handle, bool usesSharedMemory, int width, int height) {
    // handle is never null here, even for a zero native pointer, because SwigDirectorOnDraw always
    // wraps it.
    if (Draw != null) Draw(handle, usesSharedMemory, width, height);
  }

  public override void OnFinishLoad(int frameId, string validatedPath, bool isMainFrame, int statusCode, HTTPHeader[] headers) {
    // headers is the array built by ViewListenerBase.GetHeaders from the native pointer.
    if (FinishLoad != null) FinishLoad(frameId, validatedPath, isMainFrame, statusCode, headers);
  }

  public override void OnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error) {
    if (FailLoad != null) FailLoad(frameId, validatedPath, isMainFrame, error);
  }

  public override void OnURLRequest(URLRequest request) {
    // request is null when the native side passed a zero pointer.
    if (URLRequest != null) URLRequest(request);
  }

  public override void OnReadyForBindings(int frameId, string path, bool isMainFrame) {
    if (ReadyForBindings != null) ReadyForBindings(frameId, path, isMainFrame);
  }

  public override void OnBindingsReleased(int frameId, string path, bool isMainFrame) {
    // Takes the same three values as OnReadyForBindings, so handlers can pair a release with the
    // earlier ready call for the same frameId and path.
    if (BindingsReleased != null) BindingsReleased(frameId, path, isMainFrame);
  }

  public override void OnStartLoading() {
    if (StartLoading != null) StartLoading();
  }

  public override void OnStopLoading() {
    if (StopLoading != null) StopLoading();
  }

  public override void OnNavigateTo(string path) {
    if (NavigateTo != null) NavigateTo(path);
  }

  public override void OnError(ViewError error) {
    // error is never null here, because SwigDirectorOnError wraps the pointer without a zero
    // check.
    if (Error != null) Error(error);
  }

  public override void OnScriptMessage(MessageLevel level, string message, string sourceId, int line) {
    // level has already been cast from a native int, so it may hold a value with no named
    // MessageLevel member.
    if (ScriptMessage != null) ScriptMessage(level, message, sourceId, line);
  }

  public override void OnCursorChanged(CursorTypes cursor) {
    if (CursorChanged != null) CursorChanged(cursor);
  }

  public override void OnCallback(string eventName, Binding.CallbackArguments arguments) {
    // arguments wraps the native pointer directly; see SwigDirectorOnCallback.
    if (Callback != null) Callback(eventName, arguments);
  }

  public override void OnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType) {
    if (JavaScriptMessage != null) JavaScriptMessage(message, defaultPrompt, frameUrl, messageType);
  }

  public override void OnGetAuthCredentials(bool isProxy, string host, uint port, string realm, string scheme) {
    // Only notifies handlers and passes nothing back. Any response must go through other members
    // of the program.
    if (GetAuthCredentials != null) GetAuthCredentials(isProxy, host, port, realm, scheme);
  }

  /// <summary>
  /// Calls the native default of CreateSurface. DestroySurface below also checks for an exception
  /// raised on the native side.
  /// </summary>
  public override void CreateSurface(bool sharedMemory, uint width, uint height, SurfaceResponse response) {
    // As with GetViewListenerType, an override in a subclass selects the Explicit native entry
    // point. A null response is passed as a zero pointer through SurfaceResponse.getCPtr. Unlike
    // DestroySurface, this method does not read SWIGPendingException afterward.
    if (SwigDerivedClassHasMethod("CreateSurface", swigMethodTypes18)) LansaNix_NativePINVOKE.BrowserViewListener_CreateSurfaceSwigExplicitBrowserViewListener(swigCPtr, sharedMemory, width, height, SurfaceResponse.getCPtr(response)); else LansaNix_NativePINVOKE.BrowserViewListener_CreateSurface(swigCPtr, sharedMemory, width, height, SurfaceResponse.getCPtr(response));
  }

  public override void DestroySurface(SolrovioHandle surface, bool usesSharedMemory) {
    // The surface wrapper's pointer is passed through SolrovioHandle.getCPtr, so a null surface
    // becomes a zero pointer.
    if (SwigDerivedClassHasMethod("DestroySurface", swigMethodTypes19)) LansaNix_NativePINVOKE.BrowserViewListener_DestroySurfaceSwigExplicitBrowserViewListener(swigCPtr, SolrovioHandle.getCPtr(surface), usesSharedMemory); else LansaNix_NativePINVOKE.BrowserViewListener_DestroySurface(swigCPtr, SolrovioHandle.getCPtr(surface), usesSharedMemory);
    // An exception recorded during the native call is rethrown here, so the caller sees it instead
    // of it staying pending.
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
  }

  public override void OnCertificateError(string url, CertificateStatus status, Certificate certificate, CertificateErrorResponse response) {
    // certificate and response are each null when their native pointer was zero; the two checks
    // are independent.
    if (CertificateError != null) CertificateError(url, status, certificate, response);
  }

  public override void OnRequestMediaStream(MediaStreamRequest request) {
    // request is null when the native pointer was zero.
    if (RequestMediaStream != null) RequestMediaStream(request);
  }

  public override void OnTextInputTypeChanged(TextInputControlType type, bool canComposeInline) {
    if (TextInputTypeChanged != null) TextInputTypeChanged(type, canComposeInline);
  }

  public override void OnCaretRectChanged(uint x, uint y, uint width, uint height) {
    // All four values are unsigned and reach handlers exactly as the native side sent them.
    if (CaretRectChanged != null) CaretRectChanged(x, y, width, height);
  }

  public override void OnIMEShouldCancelComposition() {
    if (IMEShouldCancelComposition != null) IMEShouldCancelComposition();
  }

  public override void OnHistoryObtained(string[] previous, string[] next) {
    // Both arrays are built from native wide-char arrays in SwigDirectorOnHistoryObtained.
    if (HistoryObtained != null) HistoryObtained(previous, next);
  }

  public override void OnFileSelectRequest(FileSelectRequest request) {
    // request is null when the native pointer was zero.
    if (FileSelectRequest != null) FileSelectRequest(request);
  }

  /// <summary>
  /// Always refuses child windows and raises no event. A subclass override can change this, because
  /// SwigDirectorOnCanCreateChildWindow returns its result to native code.
  /// </summary>
  public override bool OnCanCreateChildWindow(string openerUrl, string targetUrl, ChildViewInfo childViewInfo) {
    return false;
  }

  public override void OnAudioStreamCreated(int streamId, int channels, int bitDepth, int frequency) {
    // The four ints reach handlers exactly as the native side sent them; nothing is validated
    // here.
    if (AudioStreamCreated != null) AudioStreamCreated(streamId, channels, bitDepth, frequency);
  }

  public override void OnAudioStreamPlay(int streamId) {
    if (AudioStreamPlay != null) AudioStreamPlay(streamId);
  }

  public override void OnAudioStreamPause(int streamId) {
    if (AudioStreamPause != null) AudioStreamPause(streamId);
  }

  public override void OnAudioStreamClose(int streamId) {
    if (AudioStreamClose != null) AudioStreamClose(streamId);
  }

  /// <summary>
  /// Creates one delegate per native callback slot and connects all 32 at once. Keeping them in
  /// instance fields keeps them reachable while native code holds function pointers to them.
  /// </summary>
  private void SwigDirectorConnect() {
    // Release is always connected, with no override check.
    swigDelegate0 = new SwigDelegateBrowserViewListener_0(SwigDirectorRelease);
    // The GetViewListenerType slot is filled only when a subclass overrides the method. Otherwise
    // swigDelegate1 stays null and native code receives no callback for that slot.
    if (SwigDerivedClassHasMethod("GetViewListenerType", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateBrowserViewListener_1(SwigDirectorGetViewListenerType);
    swigDelegate2 = new SwigDelegateBrowserViewListener_2(SwigDirectorOnViewCreated);
    swigDelegate3 = new SwigDelegateBrowserViewListener_3(SwigDirectorOnDraw);
    swigDelegate4 = new SwigDelegateBrowserViewListener_4(SwigDirectorOnFinishLoad);
    swigDelegate5 = new SwigDelegateBrowserViewListener_5(SwigDirectorOnFailLoad);
    swigDelegate6 = new SwigDelegateBrowserViewListener_6(SwigDirectorOnURLRequest);
    swigDelegate7 = new SwigDelegateBrowserViewListener_7(SwigDirectorOnReadyForBindings);
    swigDelegate8 = new SwigDelegateBrowserViewListener_8(SwigDirectorOnBindingsReleased);
    swigDelegate9 = new SwigDelegateBrowserViewListener_9(SwigDirectorOnStartLoading);
    swigDelegate10 = new SwigDelegateBrowserViewListener_10(SwigDirectorOnStopLoading);
    swigDelegate11 = new SwigDelegateBrowserViewListener_11(SwigDirectorOnNavigateTo);
    swigDelegate12 = new SwigDelegateBrowserViewListener_12(SwigDirectorOnError);
    swigDelegate13 = new SwigDelegateBrowserViewListener_13(SwigDirectorOnScriptMessage);
    swigDelegate14 = new SwigDelegateBrowserViewListener_14(SwigDirectorOnCursorChanged);
    swigDelegate15 = new SwigDelegateBrowserViewListener_15(SwigDirectorOnCallback);
    swigDelegate16 = new SwigDelegateBrowserViewListener_16(SwigDirectorOnJavaScriptMessage);
    swigDelegate17 = new SwigDelegateBrowserViewListener_17(SwigDirectorOnGetAuthCredentials);
    // Same rule for CreateSurface: without a subclass override, swigDelegate18 is null and no
    // managed callback is connected.
    if (SwigDerivedClassHasMethod("CreateSurface", swigMethodTypes18))
      swigDelegate18 = new SwigDelegateBrowserViewListener_18(SwigDirectorCreateSurface);
    // Same rule for DestroySurface and swigDelegate19.
    if (SwigDerivedClassHasMethod("DestroySurface", swigMethodTypes19))
      swigDelegate19 = new SwigDelegateBrowserViewListener_19(SwigDirectorDestroySurface);
    swigDelegate20 = new SwigDelegateBrowserViewListener_20(SwigDirectorOnCertificateError);
    swigDelegate21 = new SwigDelegateBrowserViewListener_21(SwigDirectorOnRequestMediaStream);
    swigDelegate22 = new SwigDelegateBrowserViewListener_22(SwigDirectorOnTextInputTypeChanged);
    swigDelegate23 = new SwigDelegateBrowserViewListener_23(SwigDirectorOnCaretRectChanged);
    swigDelegate24 = new SwigDelegateBrowserViewListener_24(SwigDirectorOnIMEShouldCancelComposition);
    swigDelegate25 = new SwigDelegateBrowserViewListener_25(SwigDirectorOnCanCreateChildWindow);
    swigDelegate26 = new SwigDelegateBrowserViewListener_26(SwigDirectorOnFileSelectRequest);
    swigDelegate27 = new SwigDelegateBrowserViewListener_27(SwigDirectorOnAudioStreamCreated);
    swigDelegate28 = new SwigDelegateBrowserViewListener_28(SwigDirectorOnAudioStreamPlay);
    swigDelegate29 = new SwigDelegateBrowserViewListener_29(SwigDirectorOnAudioStreamPause);
    swigDelegate30 = new SwigDelegateBrowserViewListener_30(SwigDirectorOnAudioStreamClose);
    swigDelegate31 = new SwigDelegateBrowserViewListener_31(SwigDirectorOnHistoryObtained);
    // The position of each argument is its native slot, so the delegates must stay in numeric
    // order. Slot 31 (history) comes after the audio slots, even though the events are declared in
    // a different order.
    LansaNix_NativePINVOKE.BrowserViewListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11, swigDelegate12, swigDelegate13, swigDelegate14, swigDelegate15, swigDelegate16, swigDelegate17, swigDelegate18, swigDelegate19, swigDelegate20, swigDelegate21, swigDelegate22, swigDelegate23, swigDelegate24, swigDelegate25, swigDelegate26, swigDelegate27, swigDelegate28, swigDelegate29, swigDelegate30, swigDelegate31);
  }

  /// <summary>
  /// Looks up the method on the runtime type, public or not, using the exact parameter types. It
  /// returns true only when the declaring type is a strict subclass of BrowserViewListener. For a
  /// plain BrowserViewListener, the declaring type is BrowserViewListener itself, and IsSubclassOf
  /// returns false for the same type. A subclass override makes GetMethod return the override,
  /// whose declaring type is the subclass.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // The type array must match the declared signature exactly. With no match, GetMethod returns
    // null and the next line dereferences it.
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(BrowserViewListener));
    return hasDerivedMethod;
  }

  private void SwigDirectorRelease() {
    Release();
  }

  /// <summary>
  /// The managed enum is cast back to int for the native return value.
  /// </summary>
  private int SwigDirectorGetViewListenerType() {
    return (int)GetViewListenerType();
  }

  /// <summary>
  /// A zero pointer becomes null. Otherwise a non-owning BrowserView is created, so disposing it
  /// does not free the native view.
  /// </summary>
  private void SwigDirectorOnViewCreated(IntPtr view) {
    OnViewCreated((view == IntPtr.Zero) ? null : new BrowserView(view, false));
  }

  /// <summary>
  /// Pointer and size values pass straight through to OnDraw.
  /// </summary>
  private void SwigDirectorOnDraw(IntPtr handle, bool usesSharedMemory, int width, int height) {
    // The handle is wrapped without a zero check. A zero pointer still produces a non-null
    // SolrovioHandle.
    OnDraw(new SolrovioHandle(handle, false), usesSharedMemory, width, height);
  }

  /// <summary>
  /// Header conversion is left to ViewListenerBase.GetHeaders; the other values pass through
  /// unchanged.
  /// </summary>
  private void SwigDirectorOnFinishLoad(int frameId, string validatedPath, bool isMainFrame, int statusCode, IntPtr headers) {
    OnFinishLoad(frameId, validatedPath, isMainFrame, statusCode, ViewListenerBase.GetHeaders(headers));
  }

  private void SwigDirectorOnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error) {
    OnFailLoad(frameId, validatedPath, isMainFrame, error);
  }

  /// <summary>
  /// A zero pointer becomes null; otherwise a non-owning URLRequest wrapper is created.
  /// </summary>
  private void SwigDirectorOnURLRequest(IntPtr request) {
    OnURLRequest((request == IntPtr.Zero) ? null : new URLRequest(request, false));
  }

  private void SwigDirectorOnReadyForBindings(int frameId, string path, bool isMainFrame) {
    OnReadyForBindings(frameId, path, isMainFrame);
  }

  private void SwigDirectorOnBindingsReleased(int frameId, string path, bool isMainFrame) {
    OnBindingsReleased(frameId, path, isMainFrame);
  }

  private void SwigDirectorOnStartLoading() {
    OnStartLoading();
  }

  private void SwigDirectorOnStopLoading() {
    OnStopLoading();
  }

  private void SwigDirectorOnNavigateTo(string path) {
    OnNavigateTo(path);
  }

  /// <summary>
  /// No zero check here, so a zero pointer still produces a non-null, non-owning ViewError.
  /// </summary>
  private void SwigDirectorOnError(IntPtr error) {
    OnError(new ViewError(error, false));
  }

  /// <summary>
  /// The int-to-enum cast is not validated, so an unknown native level reaches handlers as an
  /// unnamed MessageLevel value.
  /// </summary>
  private void SwigDirectorOnScriptMessage(int level, string message, string sourceId, int line) {
    OnScriptMessage((MessageLevel)level, message, sourceId, line);
  }

  /// <summary>
  /// The same unvalidated cast applies to CursorTypes.
  /// </summary>
  private void SwigDirectorOnCursorChanged(int cursor) {
    OnCursorChanged((CursorTypes)cursor);
  }

  /// <summary>
  /// CallbackArguments is built from the raw pointer with no zero check and no ownership flag.
  /// </summary>
  private void SwigDirectorOnCallback(string eventName, IntPtr arguments) {
    OnCallback(eventName, new Binding.CallbackArguments(arguments));
  }

  private void SwigDirectorOnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType) {
    OnJavaScriptMessage(message, defaultPrompt, frameUrl, messageType);
  }

  private void SwigDirectorOnGetAuthCredentials(bool isProxy, string host, uint port, string realm, string scheme) {
    OnGetAuthCredentials(isProxy, host, port, realm, scheme);
  }

  /// <summary>
  /// A zero response pointer becomes null before reaching CreateSurface. This delegate is connected
  /// only when a subclass overrides CreateSurface, so the call lands in that override.
  /// </summary>
  private void SwigDirectorCreateSurface(bool sharedMemory, uint width, uint height, IntPtr response) {
    CreateSurface(sharedMemory, width, height, (response == IntPtr.Zero) ? null : new SurfaceResponse(response, false));
  }

  /// <summary>
  /// No zero check: a zero surface pointer still yields a non-owning SolrovioHandle. This delegate
  /// exists only when DestroySurface is overridden.
  /// </summary>
  private void SwigDirectorDestroySurface(IntPtr surface, bool usesSharedMemory) {
    DestroySurface(new SolrovioHandle(surface, false), usesSharedMemory);
  }

  /// <summary>
  /// status is cast unchecked to CertificateStatus. Each pointer is wrapped non-owning, or becomes
  /// null when zero.
  /// </summary>
  private void SwigDirectorOnCertificateError(string url, int status, IntPtr certificate, IntPtr response) {
    OnCertificateError(url, (CertificateStatus)status, (certificate == IntPtr.Zero) ? null : new Certificate(certificate, false), (response == IntPtr.Zero) ? null : new CertificateErrorResponse(response, false));
  }

  /// <summary>
  /// A zero pointer becomes null; otherwise a non-owning wrapper is created.
  /// </summary>
  private void SwigDirectorOnRequestMediaStream(IntPtr request) {
    OnRequestMediaStream((request == IntPtr.Zero) ? null : new MediaStreamRequest(request, false));
  }

  /// <summary>
  /// type is cast unchecked to TextInputControlType.
  /// </summary>
  private void SwigDirectorOnTextInputTypeChanged(int type, bool canComposeInline) {
    OnTextInputTypeChanged((TextInputControlType)type, canComposeInline);
  }

  private void SwigDirectorOnCaretRectChanged(uint x, uint y, uint width, uint height) {
    OnCaretRectChanged(x, y, width, height);
  }

  private void SwigDirectorOnIMEShouldCancelComposition() {
    OnIMEShouldCancelComposition();
  }

  /// <summary>
  /// ChildViewInfo is wrapped without a zero check. The bool from OnCanCreateChildWindow is the
  /// value the native side receives, which is false unless a subclass overrides it.
  /// </summary>
  private bool SwigDirectorOnCanCreateChildWindow(string openerUrl, string targetUrl, IntPtr childViewInfo) {
    return OnCanCreateChildWindow(openerUrl, targetUrl, new ChildViewInfo(childViewInfo, false));
  }

  /// <summary>
  /// A zero pointer becomes null; otherwise a non-owning FileSelectRequest is created.
  /// </summary>
  private void SwigDirectorOnFileSelectRequest(IntPtr request) {
    OnFileSelectRequest((request == IntPtr.Zero) ? null : new FileSelectRequest(request, false));
  }

  private void SwigDirectorOnAudioStreamCreated(int streamId, int channels, int bitDepth, int frequency) {
    OnAudioStreamCreated(streamId, channels, bitDepth, frequency);
  }

  private void SwigDirectorOnAudioStreamPlay(int streamId) {
    OnAudioStreamPlay(streamId);
  }

  private void SwigDirectorOnAudioStreamPause(int streamId) {
    OnAudioStreamPause(streamId);
  }

  private void SwigDirectorOnAudioStreamClose(int streamId) {
    OnAudioStreamClose(streamId);
  }

  /// <summary>
  /// Each native length is cast from uint to int and passed to the converter with its pointer. For
  /// example, previousLength 3 asks for three strings from previous.
  /// </summary>
  private void SwigDirectorOnHistoryObtained(IntPtr previous, uint previousLength, IntPtr next, uint nextLength) {
    OnHistoryObtained(LansaNix_NativePINVOKE.SolrovioWCharArrayToStringArrayHelper.Convert(previous, (int)previousLength), LansaNix_NativePINVOKE.SolrovioWCharArrayToStringArrayHelper.Convert(next, (int)nextLength));
  }

  /// <summary>
  /// Native-facing callback signatures use IntPtr for objects and int for enums. The number in each
  /// name matches its swigDelegate field and its slot in director_connect.
  /// </summary>
  internal delegate void SwigDelegateBrowserViewListener_0();
  internal delegate int SwigDelegateBrowserViewListener_1();
  internal delegate void SwigDelegateBrowserViewListener_2(IntPtr view);
  internal delegate void SwigDelegateBrowserViewListener_3(IntPtr handle, bool usesSharedMemory, int width, int height);
  internal delegate void SwigDelegateBrowserViewListener_4(int frameId, string validatedPath, bool isMainFrame, int statusCode, IntPtr headers);
  internal delegate void SwigDelegateBrowserViewListener_5(int frameId, string validatedPath, bool isMainFrame, string error);
  internal delegate void SwigDelegateBrowserViewListener_6(IntPtr request);
  internal delegate void SwigDelegateBrowserViewListener_7(int frameId, string path, bool isMainFrame);
  internal delegate void SwigDelegateBrowserViewListener_8(int frameId, string path, bool isMainFrame);
  internal delegate void SwigDelegateBrowserViewListener_9();
  internal delegate void SwigDelegateBrowserViewListener_10();
  internal delegate void SwigDelegateBrowserViewListener_11(string path);
  internal delegate void SwigDelegateBrowserViewListener_12(IntPtr error);
  internal delegate void SwigDelegateBrowserViewListener_13(int level, string message, string sourceId, int line);
  internal delegate void SwigDelegateBrowserViewListener_14(int cursor);
  internal delegate void SwigDelegateBrowserViewListener_15(string eventName, IntPtr arguments);
  internal delegate void SwigDelegateBrowserViewListener_16(string message, string defaultPrompt, string frameUrl, int messageType);
  internal delegate void SwigDelegateBrowserViewListener_17(bool isProxy, string host, uint port, string realm, string scheme);
  internal delegate void SwigDelegateBrowserViewListener_18(bool sharedMemory, uint width, uint height, IntPtr response);
  internal delegate void SwigDelegateBrowserViewListener_19(IntPtr surface, bool usesSharedMemory);
  internal delegate void SwigDelegateBrowserViewListener_20(string url, int status, IntPtr certificate, IntPtr response);
  internal delegate void SwigDelegateBrowserViewListener_21(IntPtr request);
  internal delegate void SwigDelegateBrowserViewListener_22(int type, bool canComposeInline);
  internal delegate void SwigDelegateBrowserViewListener_23(uint x, uint y, uint width, uint height);
  internal delegate void SwigDelegateBrowserViewListener_24();
  internal delegate bool SwigDelegateBrowserViewListener_25(string openerUrl, string targetUrl, IntPtr childViewInfo);
  internal delegate void SwigDelegateBrowserViewListener_26(IntPtr request);
  internal delegate void SwigDelegateBrowserViewListener_27(int streamId, int channels, int bitDepth, int frequency);
  internal delegate void SwigDelegateBrowserViewListener_28(int streamId);
  internal delegate void SwigDelegateBrowserViewListener_29(int streamId);
  internal delegate void SwigDelegateBrowserViewListener_30(int streamId);
  internal delegate void SwigDelegateBrowserViewListener_31(IntPtr previous, uint previousLength, IntPtr next, uint nextLength);

  /// <summary>
  /// Strong references that keep the marshalled callbacks alive for the life of this listener.
  /// Three of them may be null; see SwigDirectorConnect.
  /// </summary>
  private SwigDelegateBrowserViewListener_0 swigDelegate0;
  private SwigDelegateBrowserViewListener_1 swigDelegate1;
  private SwigDelegateBrowserViewListener_2 swigDelegate2;
  private SwigDelegateBrowserViewListener_3 swigDelegate3;
  private SwigDelegateBrowserViewListener_4 swigDelegate4;
  private SwigDelegateBrowserViewListener_5 swigDelegate5;
  private SwigDelegateBrowserViewListener_6 swigDelegate6;
  private SwigDelegateBrowserViewListener_7 swigDelegate7;
  private SwigDelegateBrowserViewListener_8 swigDelegate8;
  private SwigDelegateBrowserViewListener_9 swigDelegate9;
  private SwigDelegateBrowserViewListener_10 swigDelegate10;
  private SwigDelegateBrowserViewListener_11 swigDelegate11;
  private SwigDelegateBrowserViewListener_12 swigDelegate12;
  private SwigDelegateBrowserViewListener_13 swigDelegate13;
  private SwigDelegateBrowserViewListener_14 swigDelegate14;
  private SwigDelegateBrowserViewListener_15 swigDelegate15;
  private SwigDelegateBrowserViewListener_16 swigDelegate16;
  private SwigDelegateBrowserViewListener_17 swigDelegate17;
  private SwigDelegateBrowserViewListener_18 swigDelegate18;
  private SwigDelegateBrowserViewListener_19 swigDelegate19;
  private SwigDelegateBrowserViewListener_20 swigDelegate20;
  private SwigDelegateBrowserViewListener_21 swigDelegate21;
  private SwigDelegateBrowserViewListener_22 swigDelegate22;
  private SwigDelegateBrowserViewListener_23 swigDelegate23;
  private SwigDelegateBrowserViewListener_24 swigDelegate24;
  private SwigDelegateBrowserViewListener_25 swigDelegate25;
  private SwigDelegateBrowserViewListener_26 swigDelegate26;
  private SwigDelegateBrowserViewListener_27 swigDelegate27;
  private SwigDelegateBrowserViewListener_28 swigDelegate28;
  private SwigDelegateBrowserViewListener_29 swigDelegate29;
  private SwigDelegateBrowserViewListener_30 swigDelegate30;
  private SwigDelegateBrowserViewListener_31 swigDelegate31;

  /// <summary>
  /// Parameter lists for the reflection override check, indexed like the delegate slots. For
  /// example, index 18 lists bool, uint, uint, SurfaceResponse to match CreateSurface exactly.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] {  };
  private static Type[] swigMethodTypes1 = new Type[] {  };
  private static Type[] swigMethodTypes2 = new Type[] { typeof(View) };
  private static Type[] swigMethodTypes3 = new Type[] { typeof(SolrovioHandle), typeof(bool), typeof(int), typeof(int) };
  private static Type[] swigMethodTypes4 = new Type[] { typeof(int), typeof(string), typeof(bool), typeof(int), typeof(HTTPHeader[]) };
  private static Type[] swigMethodTypes5 = new Type[] { typeof(int), typeof(string), typeof(bool), typeof(string) };
  private static Type[] swigMethodTypes6 = new Type[] { typeof(URLRequest) };
  private static Type[] swigMethodTypes7 = new Type[] { typeof(int), typeof(string), typeof(bool) };
  private static Type[] swigMethodTypes8 = new Type[] { typeof(int), typeof(string), typeof(bool) };
  private static Type[] swigMethodTypes9 = new Type[] {  };
  private static Type[] swigMethodTypes10 = new Type[] {  };
  private static Type[] swigMethodTypes11 = new Type[] { typeof(string) };
  private static Type[] swigMethodTypes12 = new Type[] { typeof(ViewError) };
  private static Type[] swigMethodTypes13 = new Type[] { typeof(MessageLevel), typeof(string), typeof(string), typeof(int) };
  private static Type[] swigMethodTypes14 = new Type[] { typeof(CursorTypes) };
  private static Type[] swigMethodTypes15 = new Type[] { typeof(string), typeof(Binding.CallbackArguments) };
  private static Type[] swigMethodTypes16 = new Type[] { typeof(string), typeof(string), typeof(string), typeof(int) };
  private static Type[] swigMethodTypes17 = new Type[] { typeof(bool), typeof(string), typeof(uint), typeof(string), typeof(string) };
  private static Type[] swigMethodTypes18 = new Type[] { typeof(bool), typeof(uint), typeof(uint), typeof(SurfaceResponse) };
  private static Type[] swigMethodTypes19 = new Type[] { typeof(SolrovioHandle), typeof(bool) };
  private static Type[] swigMethodTypes20 = new Type[] { typeof(string), typeof(CertificateStatus), typeof(Certificate), typeof(CertificateErrorResponse) };
  private static Type[] swigMethodTypes21 = new Type[] { typeof(MediaStreamRequest) };
  private static Type[] swigMethodTypes22 = new Type[] { typeof(TextInputControlType), typeof(bool) };
  private static Type[] swigMethodTypes23 = new Type[] { typeof(uint), typeof(uint), typeof(uint), typeof(uint) };
  private static Type[] swigMethodTypes24 = new Type[] {  };
  private static Type[] swigMethodTypes25 = new Type[] { typeof(string), typeof(string), typeof(ChildViewInfo) };
  private static Type[] swigMethodTypes26 = new Type[] { typeof(FileSelectRequest) };
  private static Type[] swigMethodTypes27 = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
  private static Type[] swigMethodTypes28 = new Type[] { typeof(int) };
  private static Type[] swigMethodTypes29 = new Type[] { typeof(int) };
  private static Type[] swigMethodTypes30 = new Type[] { typeof(int) };
  private static Type[] swigMethodTypes31 = new Type[] { typeof(string[]), typeof(string[]) };

  /// <summary>
  /// Public event signatures use managed wrappers, enums and arrays in place of the raw pointers
  /// and ints carried by the native-facing delegates.
  /// </summary>
  public delegate void LansaNix_Release();
  public delegate void LansaNix_OnViewCreated(View view);
  public delegate void LansaNix_OnDraw(SolrovioHandle handle, bool usesSharedMemory, int width, int height);
  public delegate void LansaNix_OnFinishLoad(int frameId, string validatedPath, bool isMainFrame, int statusCode, HTTPHeader[] headers);
  public delegate void LansaNix_OnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error);
  public delegate void LansaNix_OnURLRequest(URLRequest request);
  public delegate void LansaNix_OnReadyForBindings(int frameId, string path, bool isMainFrame);
  public delegate void LansaNix_OnBindingsReleased(int frameId, string path, bool isMainFrame);
  public delegate void LansaNix_OnStartLoading();
  public delegate void LansaNix_OnStopLoading();
  public delegate void LansaNix_OnNavigateTo(string path);
  public delegate void LansaNix_OnError(ViewError error);
  public delegate void LansaNix_OnScriptMessage(MessageLevel level, string message, string sourceId, int line);
  public delegate void LansaNix_OnCursorChanged(CursorTypes cursor);
  /// <summary>
  /// The fully qualified global::LansaNix name pins the lookup to the namespace-level Binding type.
  /// </summary>
  public delegate void LansaNix_OnCallback(string eventName, global::LansaNix.Binding.CallbackArguments arguments);
  public delegate void LansaNix_OnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType);
  public delegate void LansaNix_OnGetAuthCredentials(bool isProxy, string host, uint port, string realm, string scheme);
  public delegate void LansaNix_OnCertificateError(string url, CertificateStatus status, Certificate certificate, CertificateErrorResponse response);
  public delegate void LansaNix_OnRequestMediaStream(MediaStreamRequest request);
  public delegate void LansaNix_OnTextInputTypeChanged(TextInputControlType type, bool canComposeInline);
  public delegate void LansaNix_OnCaretRectChanged(uint x, uint y, uint width, uint height);
  public delegate void LansaNix_OnIMEShouldCancelComposition();
  /// <summary>
  /// Both arrays come from native wide-char arrays converted in SwigDirectorOnHistoryObtained.
  /// </summary>
  public delegate void LansaNix_OnHistoryObtained(string[] previous, string[] next);
  public delegate void LansaNix_OnFileSelectRequest(FileSelectRequest request);
  public delegate void LansaNix_OnAudioStreamCreated(int streamId, int channels, int bitDepth, int frequency);
  public delegate void LansaNix_OnAudioStreamPlay(int streamId);
  public delegate void LansaNix_OnAudioStreamPause(int streamId);
  public delegate void LansaNix_OnAudioStreamClose(int streamId);
}

}
