/*
 * Bridges a native view listener to managed code. Native notifications arrive through a table of
 * delegates handed over at construction. Each is turned from raw pointers and integers into
 * wrapper objects and enum values, then raised as a .NET event. The public constructor creates the
 * native object, connects the delegates and registers the pointer with UnmanagedReference; Dispose
 * unregisters it and deletes the native object when this instance owns it. Most callbacks are
 * always wired. GetViewListenerType, CreateSurface and DestroySurface are wired only when a
 * subclass overrides them, which is found by reflection against the stored parameter-type arrays.
 */
namespace LansaNix
{

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Listener wrapper whose virtual callbacks are invoked from native code; most overrides below do
/// nothing but forward their arguments to the matching event.
/// </summary>
public class ViewListener : ViewListenerBase {
  /// <summary>
  /// Pointer to the native listener; it is set to a zero handle once Dispose has run, which is what
  /// makes a second Dispose skip the native delete.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer converted to the base native type, while this class keeps
  /// the original; cMemoryOwn decides whether Dispose deletes the native object.
  /// </summary>
  internal ViewListener(IntPtr cPtr, bool cMemoryOwn) : base(LansaNix_NativePINVOKE.ViewListener_SWIGUpcast(cPtr), cMemoryOwn) {
    // HandleRef ties the pointer to this wrapper so the wrapper stays reachable for the duration
    // of any native call that takes swigCPtr.
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Each event is raised only by its matching override; when no handler is attached, the native
  /// notification is dropped with no effect and no default reply.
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
  /// Handlers receive the request details but the delegate returns nothing, so no credentials flow
  /// back to the native side through this event.
  /// </summary>
  public event LansaNix_OnGetAuthCredentials GetAuthCredentials;
  /// <summary>
  /// The response object passed to handlers is a non-owning wrapper around a native pointer and may
  /// be null when the native side supplies none.
  /// </summary>
  public event LansaNix_OnCertificateError CertificateError;
  public event LansaNix_OnRequestMediaStream RequestMediaStream;
  public event LansaNix_OnTextInputTypeChanged TextInputTypeChanged;
  public event LansaNix_OnCaretRectChanged CaretRectChanged;
  public event LansaNix_OnIMEShouldCancelComposition IMEShouldCancelComposition;
  public event LansaNix_OnFileSelectRequest FileSelectRequest;
  public event LansaNix_OnAudioStreamCreated AudioStreamCreated;
  public event LansaNix_OnAudioStreamPlay AudioStreamPlay;
  public event LansaNix_OnAudioStreamPause AudioStreamPause;
  public event LansaNix_OnAudioStreamClose AudioStreamClose;

  /// <summary>
  /// Creates a new native listener that this wrapper owns, so Dispose deletes it; the chained
  /// constructor has already set swigCPtr before the delegates are connected.
  /// </summary>
  public ViewListener() : this(LansaNix_NativePINVOKE.new_ViewListener(), true) {
    // Must run after swigCPtr is set, because director_connect hands the delegate table to the
    // native object at that pointer.
    SwigDirectorConnect();
    // Only this constructor registers the pointer; wrappers made through the internal constructor
    // are not registered, though Dispose unregisters in either case.
    UnmanagedReference.Register(swigCPtr);
  }

  /// <summary>
  /// Lets other wrappers pass a possibly null listener to native calls; null becomes a zero pointer
  /// instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr(ViewListener obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Ensures the native object is released even when Dispose is never called explicitly.
  /// </summary>
  ~ViewListener() {
    Dispose();
  }

  /// <summary>
  /// Safe to call more than once: the first call clears the ownership flag and zeroes the handle,
  /// so later calls find a zero handle and skip the delete.
  /// </summary>
  public override void Dispose() {
    // Runs outside the lock and on every call, including repeated ones.
    UnmanagedReference.Unregister(swigCPtr);
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete, so an owned native object is deleted at most
          // once.
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_ViewListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // After an explicit Dispose the finalizer would only repeat this work, so it is suppressed.
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Called through delegate 0; with no ReleaseEvent handler it does nothing.
  /// </summary>
  public override void Release() {
    if (ReleaseEvent != null)
      ReleaseEvent();
  }

  /// <summary>
  /// When a subclass overrides this method, the call goes to the explicit native entry point, so a
  /// base call from that override reaches the native implementation rather than being routed back
  /// into the managed override. The native int result is cast to ViewType without a range check.
  /// </summary>
  public override ViewType GetViewListenerType() {
    ViewType ret = (ViewType)((SwigDerivedClassHasMethod("GetViewListenerType", swigMethodTypes1)) ? LansaNix_NativePINVOKE.ViewListener_GetViewListenerTypeSwigExplicitViewListener(swigCPtr) : LansaNix_NativePINVOKE.ViewListener_GetViewListenerType(swigCPtr));
    return ret;
  }

  public override void OnViewCreated(View view) {
    if (ViewCreated != null)
      ViewCreated(view);
  }

  /// <summary>
  /// Called through delegate 3; width and height come straight from native code as signed ints.
  /// </summary>
  public override void OnDraw(SolrovioHandle handle, bool usesSharedMemory, int width, int height) {
    if (Draw != null)
      Draw(handle, usesSharedMemory, width, height);
  }

  /// <summary>
  /// The headers array is built by GetHeaders from the native pointer before this override is
  /// reached.
  /// </summary>
  public override void OnFinishLoad(int frameId, System.String validatedPath, bool isMainFrame, int statusCode, HTTPHeader[] headers) {
    if (FinishLoad != null)
      FinishLoad(frameId, validatedPath, isMainFrame, statusCode, headers);
  }

  public override void OnFailLoad(int frameId, System.String validatedPath, bool isMainFrame, System.String error) {
    if (FailLoad != null)
      FailLoad(frameId, validatedPath, isMainFrame, error);
  }

  public override void OnURLRequest(URLRequest request) {
    if (URLRequest != null)
      URLRequest(request);
  }

  public override void OnReadyForBindings(int frameId, System.String path, bool isMainFrame) {
    if (ReadyForBindings != null)
      ReadyForBindings(frameId, path, isMainFrame);
  }

  public override void OnBindingsReleased(int frameId, System.String path, bool isMainFrame) {
    if (BindingsReleased != null)
      BindingsReleased(frameId, path, isMainFrame);
  }

  public override void OnStartLoading() {
    if (StartLoading != null)
      StartLoading();
  }

  public override void OnStopLoading() {
    if (StopLoading != null)
      StopLoading();
  }

  public override void OnNavigateTo(System.String path) {
    if (NavigateTo != null)
      NavigateTo(path);
  }

  public override void OnError(ViewError error) {
    if (Error != null)
      Error(error);
  }

  public override void OnScriptMessage(MessageLevel level, System.String message, System.String sourceId, int line) {
    if (ScriptMessage != null)
      ScriptMessage(level, message, sourceId, line);
  }

  public override void OnCursorChanged(CursorTypes cursor) {
    if (CursorChanged != null)
      CursorChanged(cursor);
  }

  public override void OnCallback(System.String eventName, Binding.CallbackArguments arguments) {
    if (Callback != null)
      Callback(eventName, arguments);
  }

  public override void OnJavaScriptMessage(System.String message, System.String defaultPrompt, System.String frameUrl, int messageType) {
    if (JavaScriptMessage != null)
      JavaScriptMessage(message, defaultPrompt, frameUrl, messageType);
  }

  public override void OnGetAuthCredentials(bool isProxy, System.String host, uint port, System.String realm, System.String scheme) {
    if (GetAuthCredentials != null)
      GetAuthCredentials(isProxy, host, port, realm, scheme);
  }

  /// <summary>
  /// Chooses the native entry point the same way as GetViewListenerType, so an overriding subclass
  /// can call the base version without recursion.
  /// </summary>
  public override void CreateSurface(bool sharedMemory, uint width, uint height, SurfaceResponse response) {
    if (SwigDerivedClassHasMethod("CreateSurface", swigMethodTypes18)) LansaNix_NativePINVOKE.ViewListener_CreateSurfaceSwigExplicitViewListener(swigCPtr, sharedMemory, width, height, SurfaceResponse.getCPtr(response)); else LansaNix_NativePINVOKE.ViewListener_CreateSurface(swigCPtr, sharedMemory, width, height, SurfaceResponse.getCPtr(response));
  }

  /// <summary>
  /// Uses the same explicit-or-virtual choice as CreateSurface.
  /// </summary>
  public override void DestroySurface(SolrovioHandle surface, bool usesSharedMemory) {
    if (SwigDerivedClassHasMethod("DestroySurface", swigMethodTypes19)) LansaNix_NativePINVOKE.ViewListener_DestroySurfaceSwigExplicitViewListener(swigCPtr, SolrovioHandle.getCPtr(surface), usesSharedMemory); else LansaNix_NativePINVOKE.ViewListener_DestroySurface(swigCPtr, SolrovioHandle.getCPtr(surface), usesSharedMemory);
    // A failure recorded on the native side during the call is rethrown here as a managed
    // exception; CreateSurface has no such check.
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
  }

  public override void OnCertificateError(System.String url, CertificateStatus status, Certificate certificate, CertificateErrorResponse response) {
    if (CertificateError != null)
      CertificateError(url, status, certificate, response);
  }

  public override void OnRequestMediaStream(MediaStreamRequest request) {
    if (RequestMediaStream != null)
      RequestMediaStream(request);
  }

  public override void OnTextInputTypeChanged(TextInputControlType type, bool canComposeInline) {
    if (TextInputTypeChanged != null)
      TextInputTypeChanged(type, canComposeInline);
  }

  public override void OnCaretRectChanged(uint x, uint y, uint width, uint height) {
    if (CaretRectChanged != null)
      CaretRectChanged(x, y, width, height);
  }

  public override void OnIMEShouldCancelComposition() {
    if (IMEShouldCancelComposition != null)
      IMEShouldCancelComposition();
  }

  /// <summary>
  /// Has no event; every request from native code for a child window is answered with false unless
  /// a subclass overrides this method.
  /// </summary>
  public override bool OnCanCreateChildWindow(System.String openerUrl, System.String targetUrl, ChildViewInfo childViewInfo) {
    return false;
  }

  public override void OnFileSelectRequest(FileSelectRequest request) {
    if (FileSelectRequest != null)
      FileSelectRequest(request);
  }

  public override void OnAudioStreamCreated(int streamId, int channels, int bitDepth, int frequency) {
    if (AudioStreamCreated != null)
      AudioStreamCreated(streamId, channels, bitDepth, frequency);
  }

  public override void OnAudioStreamPlay(int streamId) {
    if (AudioStreamPlay != null)
      AudioStreamPlay(streamId);
  }

  public override void OnAudioStreamPause(int streamId) {
    if (AudioStreamPause != null)
      AudioStreamPause(streamId);
  }

  public override void OnAudioStreamClose(int streamId) {
    if (AudioStreamClose != null)
      AudioStreamClose(streamId);
  }

  /// <summary>
  /// Public handler signatures; each one mirrors the parameters of the override that raises it,
  /// with wrapper objects and enums in place of raw values.
  /// </summary>
  public delegate void LansaNix_Release();
  public delegate void LansaNix_OnViewCreated(View view);
  public delegate void LansaNix_OnDraw(SolrovioHandle handle, bool usesSharedMemory, int width, int height);
  public delegate void LansaNix_OnFinishLoad(int frameId, System.String validatedPath, bool isMainFrame, int statusCode, HTTPHeader[] headers);
  public delegate void LansaNix_OnFailLoad(int frameId, System.String validatedPath, bool isMainFrame, System.String error);
  public delegate void LansaNix_OnURLRequest(URLRequest request);
  public delegate void LansaNix_OnReadyForBindings(int frameId, System.String path, bool isMainFrame);
  public delegate void LansaNix_OnBindingsReleased(int frameId, System.String path, bool isMainFrame);
  public delegate void LansaNix_OnStartLoading();
  public delegate void LansaNix_OnStopLoading();
  public delegate void LansaNix_OnNavigateTo(System.String path);
  public delegate void LansaNix_OnError(ViewError error);
  public delegate void LansaNix_OnScriptMessage(MessageLevel level, System.String message, System.String sourceId, int line);
  public delegate void LansaNix_OnCursorChanged(CursorTypes cursor);
  public delegate void LansaNix_OnCallback(System.String eventName, Binding.CallbackArguments arguments);
  public delegate void LansaNix_OnJavaScriptMessage(System.String message, System.String defaultPrompt, System.String frameUrl, int messageType);
  public delegate void LansaNix_OnGetAuthCredentials(bool isProxy, System.String host, uint port, System.String realm, System.String scheme);
  public delegate void LansaNix_OnCertificateError(System.String url, CertificateStatus status, Certificate certificate, CertificateErrorResponse response);
  public delegate void LansaNix_OnRequestMediaStream(MediaStreamRequest request);
  public delegate void LansaNix_OnTextInputTypeChanged(TextInputControlType type, bool canComposeInline);
  public delegate void LansaNix_OnCaretRectChanged(uint x, uint y, uint width, uint height);
  public delegate void LansaNix_OnIMEShouldCancelComposition();
  public delegate void LansaNix_OnFileSelectRequest(FileSelectRequest request);
  public delegate void LansaNix_OnAudioStreamCreated(int streamId, int channels, int bitDepth, int frequency);
  public delegate void LansaNix_OnAudioStreamPlay(int streamId);
  public delegate void LansaNix_OnAudioStreamPause(int streamId);
  public delegate void LansaNix_OnAudioStreamClose(int streamId);

  /// <summary>
  /// Native-facing callback signatures. Object arguments arrive as IntPtr and enums as int, and the
  /// numeric suffix is the position in the director_connect argument list and the index of the
  /// matching swigMethodTypes array.
  /// </summary>
  internal delegate void SwigDelegateViewListener_0();
  internal delegate int SwigDelegateViewListener_1();
  internal delegate void SwigDelegateViewListener_2(IntPtr view);
  internal delegate void SwigDelegateViewListener_3(IntPtr handle, bool usesSharedMemory, int width, int height);
  internal delegate void SwigDelegateViewListener_4(int frameId, System.String validatedPath, bool isMainFrame, int statusCode, IntPtr headers);
  internal delegate void SwigDelegateViewListener_5(int frameId, System.String validatedPath, bool isMainFrame, System.String error);
  internal delegate void SwigDelegateViewListener_6(IntPtr request);
  internal delegate void SwigDelegateViewListener_7(int frameId, System.String path, bool isMainFrame);
  internal delegate void SwigDelegateViewListener_8(int frameId, System.String path, bool isMainFrame);
  internal delegate void SwigDelegateViewListener_9();
  internal delegate void SwigDelegateViewListener_10();
  internal delegate void SwigDelegateViewListener_11(System.String path);
  internal delegate void SwigDelegateViewListener_12(IntPtr error);
  internal delegate void SwigDelegateViewListener_13(int level, System.String message, System.String sourceId, int line);
  internal delegate void SwigDelegateViewListener_14(int cursor);
  internal delegate void SwigDelegateViewListener_15(System.String eventName, IntPtr arguments);
  internal delegate void SwigDelegateViewListener_16(System.String message, System.String defaultPrompt, System.String frameUrl, int messageType);
  internal delegate void SwigDelegateViewListener_17(bool isProxy, System.String host, uint port, System.String realm, System.String scheme);
  internal delegate void SwigDelegateViewListener_18(bool sharedMemory, uint width, uint height, IntPtr response);
  internal delegate void SwigDelegateViewListener_19(IntPtr surface, bool usesSharedMemory);
  internal delegate void SwigDelegateViewListener_20(System.String url, int status, IntPtr certificate, IntPtr response);
  internal delegate void SwigDelegateViewListener_21(IntPtr request);
  internal delegate void SwigDelegateViewListener_22(int type, bool canComposeInline);
  internal delegate void SwigDelegateViewListener_23(uint x, uint y, uint width, uint height);
  internal delegate void SwigDelegateViewListener_24();
  internal delegate bool SwigDelegateViewListener_25(System.String openerUrl, System.String targetUrl, IntPtr childViewInfo);
  internal delegate void SwigDelegateViewListener_26(IntPtr request);
  internal delegate void SwigDelegateViewListener_27(int streamId, int channels, int bitDepth, int frequency);
  internal delegate void SwigDelegateViewListener_28(int streamId);
  internal delegate void SwigDelegateViewListener_29(int streamId);
  internal delegate void SwigDelegateViewListener_30(int streamId);

  /// <summary>
  /// The delegates are kept in fields because native code holds function pointers to them; without
  /// these references the garbage collector could reclaim a delegate the native side still calls.
  /// </summary>
  private SwigDelegateViewListener_0 swigDelegate0;
  private SwigDelegateViewListener_1 swigDelegate1;
  private SwigDelegateViewListener_2 swigDelegate2;
  private SwigDelegateViewListener_3 swigDelegate3;
  private SwigDelegateViewListener_4 swigDelegate4;
  private SwigDelegateViewListener_5 swigDelegate5;
  private SwigDelegateViewListener_6 swigDelegate6;
  private SwigDelegateViewListener_7 swigDelegate7;
  private SwigDelegateViewListener_8 swigDelegate8;
  private SwigDelegateViewListener_9 swigDelegate9;
  private SwigDelegateViewListener_10 swigDelegate10;
  private SwigDelegateViewListener_11 swigDelegate11;
  private SwigDelegateViewListener_12 swigDelegate12;
  private SwigDelegateViewListener_13 swigDelegate13;
  private SwigDelegateViewListener_14 swigDelegate14;
  private SwigDelegateViewListener_15 swigDelegate15;
  private SwigDelegateViewListener_16 swigDelegate16;
  private SwigDelegateViewListener_17 swigDelegate17;
  private SwigDelegateViewListener_18 swigDelegate18;
  private SwigDelegateViewListener_19 swigDelegate19;
  private SwigDelegateViewListener_20 swigDelegate20;
  private SwigDelegateViewListener_21 swigDelegate21;
  private SwigDelegateViewListener_22 swigDelegate22;
  private SwigDelegateViewListener_23 swigDelegate23;
  private SwigDelegateViewListener_24 swigDelegate24;
  private SwigDelegateViewListener_25 swigDelegate25;
  private SwigDelegateViewListener_26 swigDelegate26;
  private SwigDelegateViewListener_27 swigDelegate27;
  private SwigDelegateViewListener_28 swigDelegate28;
  private SwigDelegateViewListener_29 swigDelegate29;
  private SwigDelegateViewListener_30 swigDelegate30;

  /// <summary>
  /// Builds one delegate per callback slot and passes all 31 to native code in a fixed positional
  /// order that must match the native connect function.
  /// </summary>
  private void SwigDirectorConnect() {
    swigDelegate0 = new SwigDelegateViewListener_0(SwigDirectorRelease);
    // Slots 1, 18 and 19 get a delegate only when a subclass overrides the method; otherwise the
    // field stays null and null is passed in that position.
    if (SwigDerivedClassHasMethod("GetViewListenerType", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateViewListener_1(SwigDirectorGetViewListenerType);
    swigDelegate2 = new SwigDelegateViewListener_2(SwigDirectorOnViewCreated);
    swigDelegate3 = new SwigDelegateViewListener_3(SwigDirectorOnDraw);
    swigDelegate4 = new SwigDelegateViewListener_4(SwigDirectorOnFinishLoad);
    swigDelegate5 = new SwigDelegateViewListener_5(SwigDirectorOnFailLoad);
    swigDelegate6 = new SwigDelegateViewListener_6(SwigDirectorOnURLRequest);
    swigDelegate7 = new SwigDelegateViewListener_7(SwigDirectorOnReadyForBindings);
    swigDelegate8 = new SwigDelegateViewListener_8(SwigDirectorOnBindingsReleased);
    swigDelegate9 = new SwigDelegateViewListener_9(SwigDirectorOnStartLoading);
    swigDelegate10 = new SwigDelegateViewListener_10(SwigDirectorOnStopLoading);
    swigDelegate11 = new SwigDelegateViewListener_11(SwigDirectorOnNavigateTo);
    swigDelegate12 = new SwigDelegateViewListener_12(SwigDirectorOnError);
    swigDelegate13 = new SwigDelegateViewListener_13(SwigDirectorOnScriptMessage);
    swigDelegate14 = new SwigDelegateViewListener_14(SwigDirectorOnCursorChanged);
    swigDelegate15 = new SwigDelegateViewListener_15(SwigDirectorOnCallback);
    swigDelegate16 = new SwigDelegateViewListener_16(SwigDirectorOnJavaScriptMessage);
    swigDelegate17 = new SwigDelegateViewListener_17(SwigDirectorOnGetAuthCredentials);
    if (SwigDerivedClassHasMethod("CreateSurface", swigMethodTypes18))
      swigDelegate18 = new SwigDelegateViewListener_18(SwigDirectorCreateSurface);
    if (SwigDerivedClassHasMethod("DestroySurface", swigMethodTypes19))
      swigDelegate19 = new SwigDelegateViewListener_19(SwigDirectorDestroySurface);
    swigDelegate20 = new SwigDelegateViewListener_20(SwigDirectorOnCertificateError);
    swigDelegate21 = new SwigDelegateViewListener_21(SwigDirectorOnRequestMediaStream);
    swigDelegate22 = new SwigDelegateViewListener_22(SwigDirectorOnTextInputTypeChanged);
    swigDelegate23 = new SwigDelegateViewListener_23(SwigDirectorOnCaretRectChanged);
    swigDelegate24 = new SwigDelegateViewListener_24(SwigDirectorOnIMEShouldCancelComposition);
    swigDelegate25 = new SwigDelegateViewListener_25(SwigDirectorOnCanCreateChildWindow);
    swigDelegate26 = new SwigDelegateViewListener_26(SwigDirectorOnFileSelectRequest);
    swigDelegate27 = new SwigDelegateViewListener_27(SwigDirectorOnAudioStreamCreated);
    swigDelegate28 = new SwigDelegateViewListener_28(SwigDirectorOnAudioStreamPlay);
    swigDelegate29 = new SwigDelegateViewListener_29(SwigDirectorOnAudioStreamPause);
    swigDelegate30 = new SwigDelegateViewListener_30(SwigDirectorOnAudioStreamClose);
    // Every argument is positional: reordering, adding or removing a delegate here without the
    // same change on the native side would wire callbacks to the wrong handlers.
    LansaNix_NativePINVOKE.ViewListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11, swigDelegate12, swigDelegate13, swigDelegate14, swigDelegate15, swigDelegate16, swigDelegate17, swigDelegate18, swigDelegate19, swigDelegate20, swigDelegate21, swigDelegate22, swigDelegate23, swigDelegate24, swigDelegate25, swigDelegate26, swigDelegate27, swigDelegate28, swigDelegate29, swigDelegate30);
  }

  /// <summary>
  /// Looks up the method by name and exact parameter types on the runtime type, including
  /// non-public instance methods. It returns true only when the declaring type lies below
  /// ViewListener. For example, a class deriving from ViewListener that overrides CreateSurface
  /// yields that class as the declaring type, giving true; for a plain ViewListener the declaring
  /// type is ViewListener itself, and IsSubclassOf returns false for a type compared with itself.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ViewListener));
    return hasDerivedMethod;
  }

  /// <summary>
  /// The SwigDirector methods below are the targets of the native delegates: each converts native
  /// arguments and then calls the virtual method, so overrides in subclasses are honoured.
  /// </summary>
  private void SwigDirectorRelease() {
    Release();
  }

  /// <summary>
  /// The enum result is cast to int for the native side.
  /// </summary>
  private int SwigDirectorGetViewListenerType() {
    return (int)GetViewListenerType();
  }

  /// <summary>
  /// A zero pointer becomes null; otherwise the View wrapper is created with ownership false, so
  /// disposing it does not delete the native view.
  /// </summary>
  private void SwigDirectorOnViewCreated(IntPtr view) {
    OnViewCreated((view == IntPtr.Zero) ? null : new View(view, false));
  }

  private void SwigDirectorOnDraw(IntPtr handle, bool usesSharedMemory, int width, int height) {
    // The handle is always wrapped, so handlers get a non-null SolrovioHandle even for a zero
    // pointer. The wrapper does not own it.
    OnDraw(new SolrovioHandle(handle, false), usesSharedMemory, width, height);
  }

  /// <summary>
  /// The native headers pointer is converted by GetHeaders before the virtual call.
  /// </summary>
  private void SwigDirectorOnFinishLoad(int frameId, string validatedPath, bool isMainFrame, int statusCode, IntPtr headers) {
    OnFinishLoad(frameId, validatedPath, isMainFrame, statusCode, GetHeaders(headers));
  }

  private void SwigDirectorOnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error) {
    OnFailLoad(frameId, validatedPath, isMainFrame, error);
  }

  /// <summary>
  /// Zero becomes null; the request wrapper does not own the native object.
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
  /// The error is always wrapped, so handlers get a non-null ViewError even when the pointer is
  /// zero; the wrapper does not own it.
  /// </summary>
  private void SwigDirectorOnError(IntPtr error) {
    OnError(new ViewError(error, false));
  }

  /// <summary>
  /// The int is cast straight to MessageLevel; a value outside the enum passes through as an
  /// undefined enum value rather than failing.
  /// </summary>
  private void SwigDirectorOnScriptMessage(int level, string message, string sourceId, int line) {
    OnScriptMessage((MessageLevel)level, message, sourceId, line);
  }

  /// <summary>
  /// Same unchecked int-to-enum cast as the script message level.
  /// </summary>
  private void SwigDirectorOnCursorChanged(int cursor) {
    OnCursorChanged((CursorTypes)cursor);
  }

  /// <summary>
  /// Unlike the other wrappers, CallbackArguments is constructed from the pointer alone, with no
  /// zero check and no ownership flag.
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
  /// Reached only when a subclass overrides CreateSurface, since delegate 18 is otherwise never
  /// created; a zero response pointer becomes null.
  /// </summary>
  private void SwigDirectorCreateSurface(bool sharedMemory, uint width, uint height, IntPtr response) {
    CreateSurface(sharedMemory, width, height, (response == IntPtr.Zero) ? null : new SurfaceResponse(response, false));
  }

  /// <summary>
  /// Reached only for subclasses overriding DestroySurface; the surface handle is always wrapped
  /// without ownership, even when zero.
  /// </summary>
  private void SwigDirectorDestroySurface(IntPtr surface, bool usesSharedMemory) {
    DestroySurface(new SolrovioHandle(surface, false), usesSharedMemory);
  }

  /// <summary>
  /// Status is an unchecked enum cast; certificate and response each become null independently when
  /// their pointer is zero.
  /// </summary>
  private void SwigDirectorOnCertificateError(string url, int status, IntPtr certificate, IntPtr response) {
    OnCertificateError(url, (CertificateStatus)status, (certificate == IntPtr.Zero) ? null : new Certificate(certificate, false), (response == IntPtr.Zero) ? null : new CertificateErrorResponse(response, false));
  }

  private void SwigDirectorOnRequestMediaStream(IntPtr request) {
    OnRequestMediaStream((request == IntPtr.Zero) ? null : new MediaStreamRequest(request, false));
  }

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
  /// The bool from the virtual method is returned to native code; with the base implementation the
  /// answer is always false. ChildViewInfo is always wrapped, even for a zero pointer.
  /// </summary>
  private bool SwigDirectorOnCanCreateChildWindow(string openerUrl, string targetUrl, IntPtr childViewInfo) {
    return OnCanCreateChildWindow(openerUrl, targetUrl, new ChildViewInfo(childViewInfo, false));
  }

  /// <summary>
  /// Zero becomes null; the request wrapper does not own the native object.
  /// </summary>
  private void SwigDirectorOnFileSelectRequest(IntPtr request) {
    OnFileSelectRequest((request == IntPtr.Zero) ? null : new FileSelectRequest(request, false));
  }

  /// <summary>
  /// Stream values are passed through unchanged with no validation.
  /// </summary>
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
  /// Parameter-type lists used with SwigDerivedClassHasMethod, indexed like the delegate slots; in
  /// this class only arrays 1, 18 and 19 are consulted.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] {  };
  /// <summary>
  /// Empty list, matching the parameterless GetViewListenerType.
  /// </summary>
  private static Type[] swigMethodTypes1 = new Type[] {  };
  private static Type[] swigMethodTypes2 = new Type[] { typeof(View) };
  private static Type[] swigMethodTypes3 = new Type[] { typeof(SolrovioHandle), typeof(bool), typeof(int), typeof(int) };
  private static Type[] swigMethodTypes4 = new Type[] { typeof(int), typeof(System.String), typeof(bool), typeof(int), typeof(HTTPHeader[]) };
  private static Type[] swigMethodTypes5 = new Type[] { typeof(int), typeof(System.String), typeof(bool), typeof(System.String) };
  private static Type[] swigMethodTypes6 = new Type[] { typeof(URLRequest) };
  private static Type[] swigMethodTypes7 = new Type[] { typeof(int), typeof(System.String), typeof(bool) };
  private static Type[] swigMethodTypes8 = new Type[] { typeof(int), typeof(System.String), typeof(bool) };
  private static Type[] swigMethodTypes9 = new Type[] {  };
  private static Type[] swigMethodTypes10 = new Type[] {  };
  private static Type[] swigMethodTypes11 = new Type[] { typeof(System.String) };
  private static Type[] swigMethodTypes12 = new Type[] { typeof(ViewError) };
  private static Type[] swigMethodTypes13 = new Type[] { typeof(MessageLevel), typeof(System.String), typeof(System.String), typeof(int) };
  private static Type[] swigMethodTypes14 = new Type[] { typeof(CursorTypes) };
  private static Type[] swigMethodTypes15 = new Type[] { typeof(System.String), typeof(Binding.CallbackArguments) };
  private static Type[] swigMethodTypes16 = new Type[] { typeof(System.String), typeof(System.String), typeof(System.String), typeof(int) };
  private static Type[] swigMethodTypes17 = new Type[] { typeof(bool), typeof(System.String), typeof(uint), typeof(System.String), typeof(System.String) };
  /// <summary>
  /// Must match the CreateSurface parameter types exactly; if that signature changes without this
  /// array, the reflection lookup no longer finds the method.
  /// </summary>
  private static Type[] swigMethodTypes18 = new Type[] { typeof(bool), typeof(uint), typeof(uint), typeof(SurfaceResponse) };
  /// <summary>
  /// Must match the DestroySurface parameter types exactly for the override check to work.
  /// </summary>
  private static Type[] swigMethodTypes19 = new Type[] { typeof(SolrovioHandle), typeof(bool) };
  private static Type[] swigMethodTypes20 = new Type[] { typeof(System.String), typeof(CertificateStatus), typeof(Certificate), typeof(CertificateErrorResponse) };
  private static Type[] swigMethodTypes21 = new Type[] { typeof(MediaStreamRequest) };
  private static Type[] swigMethodTypes22 = new Type[] { typeof(TextInputControlType), typeof(bool) };
  private static Type[] swigMethodTypes23 = new Type[] { typeof(uint), typeof(uint), typeof(uint), typeof(uint) };
  private static Type[] swigMethodTypes24 = new Type[] {  };
  private static Type[] swigMethodTypes25 = new Type[] { typeof(System.String), typeof(System.String), typeof(ChildViewInfo) };
  private static Type[] swigMethodTypes26 = new Type[] { typeof(FileSelectRequest) };
  private static Type[] swigMethodTypes27 = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
  private static Type[] swigMethodTypes28 = new Type[] { typeof(int) };
  private static Type[] swigMethodTypes29 = new Type[] { typeof(int) };
  private static Type[] swigMethodTypes30 = new Type[] { typeof(int) };
}

}
