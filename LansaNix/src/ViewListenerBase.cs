using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

/// <summary>
/// Base of the view listeners. Its callbacks do nothing; ViewListener and BrowserViewListener
/// override them and connect them to native code as directors. A plain ViewListenerBase only wraps
/// a native listener, for example the one ChildViewInfo.Listener returns.
/// </summary>
public class ViewListenerBase : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ViewListenerBase(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ViewListenerBase obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewListenerBase() {
    Dispose();
  }

  /// <summary>
  /// The derived listeners clear swigCMemOwn before they call this, so only a wrapper made here
  /// with ownership deletes the native object.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_ViewListenerBase(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Reads the native header list: pairs of char pointers (field, content), ended by a null field
  /// pointer. A zero list gives an empty array.
  /// </summary>
  internal static HTTPHeader[] GetHeaders(IntPtr headers) {
    int count = 0;
    if (headers != IntPtr.Zero) {
      while (Marshal.ReadIntPtr(headers, count * 2 * IntPtr.Size) != IntPtr.Zero)
        count++;
    }
    HTTPHeader[] result = new HTTPHeader[count];
    for (int i = 0; i < count; i++) {
      result[i].Field = Marshal.PtrToStringUTF8(Marshal.ReadIntPtr(headers, i * 2 * IntPtr.Size));
      result[i].Content = Marshal.PtrToStringUTF8(Marshal.ReadIntPtr(headers, (i * 2 + 1) * IntPtr.Size));
    }
    return result;
  }

  public virtual void Release() {
  }

  /// <summary>
  /// The directors leave this slot null unless a subclass overrides it, so native code answers for
  /// itself; this base only answers when called from managed code.
  /// </summary>
  public virtual ViewType GetViewListenerType() {
    return ViewType.Standard;
  }

  public virtual void OnViewCreated(View view) {
  }

  public virtual void OnDraw(SolrovioHandle handle, bool usesSharedMemory, int width, int height) {
  }

  public virtual void OnFinishLoad(int frameId, System.String validatedPath, bool isMainFrame, int statusCode, HTTPHeader[] headers) {
  }

  public virtual void OnFailLoad(int frameId, System.String validatedPath, bool isMainFrame, System.String error) {
  }

  public virtual void OnURLRequest(URLRequest request) {
  }

  public virtual void OnReadyForBindings(int frameId, System.String path, bool isMainFrame) {
  }

  public virtual void OnBindingsReleased(int frameId, System.String path, bool isMainFrame) {
  }

  public virtual void OnStartLoading() {
  }

  public virtual void OnStopLoading() {
  }

  public virtual void OnNavigateTo(System.String path) {
  }

  public virtual void OnError(ViewError error) {
  }

  public virtual void OnScriptMessage(MessageLevel level, System.String message, System.String sourceId, int line) {
  }

  public virtual void OnCursorChanged(CursorTypes cursor) {
  }

  public virtual void OnCallback(System.String eventName, Binding.CallbackArguments arguments) {
  }

  public virtual void OnJavaScriptMessage(System.String message, System.String defaultPrompt, System.String frameUrl, int messageType) {
  }

  public virtual void OnGetAuthCredentials(bool isProxy, System.String host, uint port, System.String realm, System.String scheme) {
  }

  public virtual void CreateSurface(bool sharedMemory, uint width, uint height, SurfaceResponse response) {
  }

  public virtual void DestroySurface(SolrovioHandle surface, bool usesSharedMemory) {
  }

  public virtual void OnCertificateError(System.String url, CertificateStatus status, Certificate certificate, CertificateErrorResponse response) {
  }

  public virtual void OnRequestMediaStream(MediaStreamRequest request) {
  }

  public virtual void OnTextInputTypeChanged(TextInputControlType type, bool canComposeInline) {
  }

  public virtual void OnCaretRectChanged(uint x, uint y, uint width, uint height) {
  }

  public virtual void OnIMEShouldCancelComposition() {
  }

  /// <summary>
  /// Child windows are refused unless a listener overrides this and returns true.
  /// </summary>
  public virtual bool OnCanCreateChildWindow(System.String openerUrl, System.String targetUrl, ChildViewInfo childViewInfo) {
    return false;
  }

  public virtual void OnFileSelectRequest(FileSelectRequest request) {
  }

  public virtual void OnAudioStreamCreated(int streamId, int channels, int bitDepth, int frequency) {
  }

  public virtual void OnAudioStreamPlay(int streamId) {
  }

  public virtual void OnAudioStreamPause(int streamId) {
  }

  public virtual void OnAudioStreamClose(int streamId) {
  }

  /// <summary>
  /// Level of a console message of the page; passed to OnScriptMessage as an int from native code.
  /// </summary>
  public enum MessageLevel {
    Debug = 0,
    Log,
    Warning,
    Error
  }

}

}
