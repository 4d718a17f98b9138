/*
 * Lets managed code receive callbacks from a native browser view listener by deriving from this
 * class and overriding its virtual handlers. The public constructor creates and owns a native
 * listener, stores its pointer, and then hands one delegate per callback slot to the native side
 * through SwigDirectorConnect. When the native side fires a callback, a private SwigDirector
 * method turns its raw arguments into managed ones and calls the matching virtual handler. Raw
 * pointers become non-owning wrappers, ints become enums, and pointer/length pairs become string
 * arrays. Dispose undoes the registration, deletes the native object if this wrapper owns it,
 * zeroes the handle and then disposes the base wrapper.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace LansaNix
{
	/// <summary>
	/// Base class for browser-related view listeners.
	/// </summary>
	/// <remarks>
	/// Provides default implementations for all virtual methods.
	/// </remarks>
	public class BrowserViewListenerBase : ViewListenerBase {
		/// <summary>
		/// Wraps an existing native pointer. The base class receives the upcast pointer so that it
		/// addresses the ViewListenerBase part of the same native object, while this class keeps
		/// the uncast pointer in its own swigCPtr. cMemoryOwn decides whether Dispose deletes the
		/// native object.
		/// </summary>
		internal BrowserViewListenerBase(System.IntPtr cPtr, bool cMemoryOwn) : base(LansaNix_NativePINVOKE.BrowserViewListenerBase_SWIGUpcast(cPtr), cMemoryOwn) {
			// HandleRef pairs the pointer with this wrapper, so the wrapper stays reachable for
			// the duration of any P/Invoke call that is passed swigCPtr.
			swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
		}

		/// <summary>
		/// Creates a new native listener and passes true, so this wrapper owns it and Dispose will
		/// delete it.
		/// </summary>
		public BrowserViewListenerBase() : this(LansaNix_NativePINVOKE.new_BrowserViewListenerBase(), true) {
			// This call must come after the chained constructor has set swigCPtr, because
			// director_connect passes swigCPtr to native code together with the delegates.
			SwigDirectorConnect();
			// This registration is undone as the first step of Dispose.
			UnmanagedReference.Register(swigCPtr);
		}

		/// <summary>
		/// A null listener maps to a HandleRef holding IntPtr.Zero, so native calls receive a null
		/// pointer instead of the caller having to check first.
		/// </summary>
		internal static System.Runtime.InteropServices.HandleRef getCPtr(BrowserViewListenerBase obj) {
			return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
		}
  
		/// <summary>
		/// Runs Dispose only when the object was never disposed explicitly, because Dispose calls
		/// GC.SuppressFinalize.
		/// </summary>
		~BrowserViewListenerBase() {
			Dispose();
		}

		/// <summary>
		/// The steps are ordered: unregister, then under the lock delete the native object if
		/// owned, clear the handle, suppress finalization and dispose the base. A second call finds
		/// a zero handle and skips the delete.
		/// </summary>
		public override void Dispose() {
			UnmanagedReference.Unregister(swigCPtr);
			lock(this) {
				if(swigCPtr.Handle != global::System.IntPtr.Zero) {
					// The flag is cleared before the native delete, so no later Dispose on this
					// wrapper can delete the same object twice.
					if (swigCMemOwn) {
						swigCMemOwn = false;
						LansaNix_NativePINVOKE.delete_BrowserViewListenerBase(swigCPtr);
					}
					// The handle is zeroed whether or not the memory was owned, so a non-owning
					// wrapper simply lets go of the pointer.
					swigCPtr = new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
				}
				global::System.GC.SuppressFinalize(this);
				// The base wrapper is disposed last and still inside the lock, after this class
				// has released its own pointer.
				base.Dispose();
			}
		}

	  /// <summary>
	  /// Default does nothing. SwigDirectorOnHistoryObtained calls it with the back and forward
	  /// lists, already converted from native wide-char arrays; override it to receive them.
	  /// </summary>
	  public virtual void OnHistoryObtained(string[] previous, string[] next) {
	  }

	  /// <summary>
	  /// Builds one delegate per native callback slot, numbered 0 to 31. That numbering must match
	  /// the argument order of director_connect. Each delegate is kept in a field so that it stays
	  /// reachable for as long as the native side may call it.
	  /// </summary>
	  private void SwigDirectorConnect() {
		swigDelegate0 = new SwigDelegateBrowserViewListenerBase_0(SwigDirectorRelease);
		// GetViewListenerType, CreateSurface and DestroySurface are wired only when a derived
		// class declares them. Otherwise their fields stay null, and null is what director_connect
		// receives for those slots.
		if (SwigDerivedClassHasMethod("GetViewListenerType", swigMethodTypes1))
		  swigDelegate1 = new SwigDelegateBrowserViewListenerBase_1(SwigDirectorGetViewListenerType);
		swigDelegate2 = new SwigDelegateBrowserViewListenerBase_2(SwigDirectorOnViewCreated);
		swigDelegate3 = new SwigDelegateBrowserViewListenerBase_3(SwigDirectorOnDraw);
		swigDelegate4 = new SwigDelegateBrowserViewListenerBase_4(SwigDirectorOnFinishLoad);
		swigDelegate5 = new SwigDelegateBrowserViewListenerBase_5(SwigDirectorOnFailLoad);
		swigDelegate6 = new SwigDelegateBrowserViewListenerBase_6(SwigDirectorOnURLRequest);
		swigDelegate7 = new SwigDelegateBrowserViewListenerBase_7(SwigDirectorOnReadyForBindings);
		swigDelegate8 = new SwigDelegateBrowserViewListenerBase_8(SwigDirectorOnBindingsReleased);
		swigDelegate9 = new SwigDelegateBrowserViewListenerBase_9(SwigDirectorOnStartLoading);
		swigDelegate10 = new SwigDelegateBrowserViewListenerBase_10(SwigDirectorOnStopLoading);
		swigDelegate11 = new SwigDelegateBrowserViewListenerBase_11(SwigDirectorOnNavigateTo);
		swigDelegate12 = new SwigDelegateBrowserViewListenerBase_12(SwigDirectorOnError);
		swigDelegate13 = new SwigDelegateBrowserViewListenerBase_13(SwigDirectorOnScriptMessage);
		swigDelegate14 = new SwigDelegateBrowserViewListenerBase_14(SwigDirectorOnCursorChanged);
		swigDelegate15 = new SwigDelegateBrowserViewListenerBase_15(SwigDirectorOnCallback);
		swigDelegate16 = new SwigDelegateBrowserViewListenerBase_16(SwigDirectorOnJavaScriptMessage);
		swigDelegate17 = new SwigDelegateBrowserViewListenerBase_17(SwigDirectorOnGetAuthCredentials);
		// Same rule as GetViewListenerType: the slot is filled only when a subclass declares
		// CreateSurface with exactly the parameter types in swigMethodTypes18.
		if (SwigDerivedClassHasMethod("CreateSurface", swigMethodTypes18))
		  swigDelegate18 = new SwigDelegateBrowserViewListenerBase_18(SwigDirectorCreateSurface);
		if (SwigDerivedClassHasMethod("DestroySurface", swigMethodTypes19))
		  swigDelegate19 = new SwigDelegateBrowserViewListenerBase_19(SwigDirectorDestroySurface);
		swigDelegate20 = new SwigDelegateBrowserViewListenerBase_20(SwigDirectorOnCertificateError);
		swigDelegate21 = new SwigDelegateBrowserViewListenerBase_21(SwigDirectorOnRequestMediaStream);
		swigDelegate22 = new SwigDelegateBrowserViewListenerBase_22(SwigDirectorOnTextInputTypeChanged);
		swigDelegate23 = new SwigDelegateBrowserViewListenerBase_23(SwigDirectorOnCaretRectChanged);
		swigDelegate24 = new SwigDelegateBrowserViewListenerBase_24(SwigDirectorOnIMEShouldCancelComposition);
		swigDelegate25 = new SwigDelegateBrowserViewListenerBase_25(SwigDirectorOnCanCreateChildWindow);
		swigDelegate26 = new SwigDelegateBrowserViewListenerBase_26(SwigDirectorOnFileSelectRequest);
		swigDelegate27 = new SwigDelegateBrowserViewListenerBase_27(SwigDirectorOnAudioStreamCreated);
		swigDelegate28 = new SwigDelegateBrowserViewListenerBase_28(SwigDirectorOnAudioStreamPlay);
		swigDelegate29 = new SwigDelegateBrowserViewListenerBase_29(SwigDirectorOnAudioStreamPause);
		swigDelegate30 = new SwigDelegateBrowserViewListenerBase_30(SwigDirectorOnAudioStreamClose);
		swigDelegate31 = new SwigDelegateBrowserViewListenerBase_31(SwigDirectorOnHistoryObtained);
		// Hands the native listener all 32 delegates at once, including any of slots 1, 18 and 19
		// that were left null.
		LansaNix_NativePINVOKE.BrowserViewListenerBase_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11, swigDelegate12, swigDelegate13, swigDelegate14, swigDelegate15, swigDelegate16, swigDelegate17, swigDelegate18, swigDelegate19, swigDelegate20, swigDelegate21, swigDelegate22, swigDelegate23, swigDelegate24, swigDelegate25, swigDelegate26, swigDelegate27, swigDelegate28, swigDelegate29, swigDelegate30, swigDelegate31);
	  }

	  /// <summary>
	  /// Looks up an instance method, public or not, by name and exact parameter types, then checks
	  /// whether it was declared below BrowserViewListenerBase. Example: a subclass that declares
	  /// CreateSurface(bool, uint, uint, SurfaceResponse) yields that subclass as DeclaringType, so
	  /// the result is true. With no such declaration, the found method belongs to this class or
	  /// its bases, so the result is false.
	  /// </summary>
	  private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
		System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
		// IsSubclassOf is strict. A method declared on BrowserViewListenerBase itself returns
		// false, just as one declared higher up does.
		bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(BrowserViewListenerBase));
		return hasDerivedMethod;
	  }

	  private void SwigDirectorRelease() {
		Release();
	  }

	  private int SwigDirectorGetViewListenerType() {
		// The enum result is cast to int because the native delegate signature returns int.
		return (int)GetViewListenerType();
	  }

	  private void SwigDirectorOnViewCreated(global::System.IntPtr view) {
		// A zero pointer becomes null. Otherwise the BrowserView is created with ownership false,
		// so disposing it never deletes the native view.
		OnViewCreated((view == global::System.IntPtr.Zero) ? null : new BrowserView(view, false));
	  }

	  private void SwigDirectorOnDraw(global::System.IntPtr handle, bool usesSharedMemory, int width, int height) {
		// The surface handle is wrapped without a zero check and without ownership.
		OnDraw(new SolrovioHandle(handle, false), usesSharedMemory, width, height);
	  }

	  private void SwigDirectorOnFinishLoad(int frameId, string validatedPath, bool isMainFrame, int statusCode, global::System.IntPtr headers) {
		// The raw headers pointer is converted to a managed header array by
		// ViewListenerBase.GetHeaders before the handler runs.
		OnFinishLoad(frameId, validatedPath, isMainFrame, statusCode, ViewListenerBase.GetHeaders(headers));
	  }

	  private void SwigDirectorOnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error) {
		OnFailLoad(frameId, validatedPath, isMainFrame, error);
	  }

	  private void SwigDirectorOnURLRequest(global::System.IntPtr request) {
		// A null request pointer reaches the handler as null. Otherwise the request is wrapped
		// without ownership.
		OnURLRequest((request == global::System.IntPtr.Zero) ? null : new URLRequest(request, false));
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

	  private void SwigDirectorOnError(global::System.IntPtr error) {
		// The error wrapper is built even when the pointer is zero, because no null check is made
		// here.
		OnError(new ViewError(error, false));
	  }

	  private void SwigDirectorOnScriptMessage(int level, string message, string sourceId, int line) {
		// The int level is cast to MessageLevel unchecked, so a value with no named member still
		// reaches the handler as that number.
		OnScriptMessage((ViewListenerBase.MessageLevel)level, message, sourceId, line);
	  }

	  private void SwigDirectorOnCursorChanged(int cursor) {
		// Same unchecked int-to-enum cast as for the message level, this time to CursorTypes.
		OnCursorChanged((CursorTypes)cursor);
	  }

	  private void SwigDirectorOnCallback(string eventName, global::System.IntPtr arguments) {
		// CallbackArguments is given only the pointer, with no ownership flag.
		OnCallback(eventName, new Binding.CallbackArguments(arguments));
	  }

	  private void SwigDirectorOnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType) {
		OnJavaScriptMessage(message, defaultPrompt, frameUrl, messageType);
	  }

	  private void SwigDirectorOnGetAuthCredentials(bool isProxy, string host, uint port, string realm, string scheme) {
		OnGetAuthCredentials(isProxy, host, port, realm, scheme);
	  }

	  private void SwigDirectorCreateSurface(bool sharedMemory, uint width, uint height, global::System.IntPtr response) {
		// A null response pointer reaches CreateSurface as null. Otherwise it is wrapped without
		// ownership.
		CreateSurface(sharedMemory, width, height, (response == global::System.IntPtr.Zero) ? null : new SurfaceResponse(response, false));
	  }

	  private void SwigDirectorDestroySurface(global::System.IntPtr surface, bool usesSharedMemory) {
		DestroySurface(new SolrovioHandle(surface, false), usesSharedMemory);
	  }

	  private void SwigDirectorOnCertificateError(string url, int status, global::System.IntPtr certificate, global::System.IntPtr response) {
		// The certificate and response pointers are null-checked separately, so the handler may
		// get either one as null. The status int is cast to CertificateStatus.
		OnCertificateError(url, (CertificateStatus)status, (certificate == global::System.IntPtr.Zero) ? null : new Certificate(certificate, false), (response == global::System.IntPtr.Zero) ? null : new CertificateErrorResponse(response, false));
	  }

	  private void SwigDirectorOnRequestMediaStream(global::System.IntPtr request) {
		OnRequestMediaStream((request == global::System.IntPtr.Zero) ? null : new MediaStreamRequest(request, false));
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

	  private bool SwigDirectorOnCanCreateChildWindow(string openerUrl, string targetUrl, global::System.IntPtr childViewInfo) {
		// Besides the listener type, this is the only callback whose handler result is returned to
		// native code.
		return OnCanCreateChildWindow(openerUrl, targetUrl, new ChildViewInfo(childViewInfo, false));
	  }

	  private void SwigDirectorOnFileSelectRequest(global::System.IntPtr request) {
		// A null request pointer reaches the handler as null. Otherwise the request is wrapped
		// without ownership.
		OnFileSelectRequest((request == global::System.IntPtr.Zero) ? null : new FileSelectRequest(request, false));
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

	  private void SwigDirectorOnHistoryObtained(System.IntPtr previous, uint previousLength, System.IntPtr next, uint nextLength) {
		// Each native list arrives as a pointer plus a uint count. The count is cast to int and
		// passed to Convert. For example, previousLength 3 and nextLength 0 hand the handler the
		// converted three-entry back list and the conversion of an empty forward list.
		OnHistoryObtained(LansaNix_NativePINVOKE.SolrovioWCharArrayToStringArrayHelper.Convert(previous, (int)previousLength), LansaNix_NativePINVOKE.SolrovioWCharArrayToStringArrayHelper.Convert(next, (int)nextLength));
	  }

	  /// <summary>
	  /// Parameter type lists, indexed like the delegate slots. SwigDerivedClassHasMethod matches
	  /// against lists 1, 18 and 19, so each of those must equal the override's parameter types
	  /// exactly.
	  /// </summary>
	  private static global::System.Type[] swigMethodTypes0 = new global::System.Type[] {  };
	  private static global::System.Type[] swigMethodTypes1 = new global::System.Type[] {  };
	  private static global::System.Type[] swigMethodTypes2 = new global::System.Type[] { typeof(View) };
	  private static global::System.Type[] swigMethodTypes3 = new global::System.Type[] { typeof(SolrovioHandle), typeof(bool), typeof(int), typeof(int) };
	  private static global::System.Type[] swigMethodTypes4 = new global::System.Type[] { typeof(int), typeof(string), typeof(bool), typeof(int), typeof(HTTPHeader[]) };
	  private static global::System.Type[] swigMethodTypes5 = new global::System.Type[] { typeof(int), typeof(string), typeof(bool), typeof(string) };
	  private static global::System.Type[] swigMethodTypes6 = new global::System.Type[] { typeof(URLRequest) };
	  private static global::System.Type[] swigMethodTypes7 = new global::System.Type[] { typeof(int), typeof(string), typeof(bool) };
	  private static global::System.Type[] swigMethodTypes8 = new global::System.Type[] { typeof(int), typeof(string), typeof(bool) };
	  private static global::System.Type[] swigMethodTypes9 = new global::System.Type[] {  };
	  private static global::System.Type[] swigMethodTypes10 = new global::System.Type[] {  };
	  private static global::System.Type[] swigMethodTypes11 = new global::System.Type[] { typeof(string) };
	  private static global::System.Type[] swigMethodTypes12 = new global::System.Type[] { typeof(ViewError) };
	  private static global::System.Type[] swigMethodTypes13 = new global::System.Type[] { typeof(ViewListenerBase.MessageLevel), typeof(string), typeof(string), typeof(int) };
	  private static global::System.Type[] swigMethodTypes14 = new global::System.Type[] { typeof(CursorTypes) };
	  private static global::System.Type[] swigMethodTypes15 = new global::System.Type[] { typeof(string), typeof(Binding.CallbackArguments) };
	  private static global::System.Type[] swigMethodTypes16 = new global::System.Type[] { typeof(string), typeof(string), typeof(string), typeof(int) };
	  private static global::System.Type[] swigMethodTypes17 = new global::System.Type[] { typeof(bool), typeof(string), typeof(uint), typeof(string), typeof(string) };
	  /// <summary>
	  /// Must match CreateSurface(bool, uint, uint, SurfaceResponse) for the CreateSurface slot to
	  /// be wired.
	  /// </summary>
	  private static global::System.Type[] swigMethodTypes18 = new global::System.Type[] { typeof(bool), typeof(uint), typeof(uint), typeof(SurfaceResponse) };
	  /// <summary>
	  /// Must match DestroySurface(SolrovioHandle, bool) for the DestroySurface slot to be wired.
	  /// </summary>
	  private static global::System.Type[] swigMethodTypes19 = new global::System.Type[] { typeof(SolrovioHandle), typeof(bool) };
	  private static global::System.Type[] swigMethodTypes20 = new global::System.Type[] { typeof(string), typeof(CertificateStatus), typeof(Certificate), typeof(CertificateErrorResponse) };
	  private static global::System.Type[] swigMethodTypes21 = new global::System.Type[] { typeof(MediaStreamRequest) };
	  private static global::System.Type[] swigMethodTypes22 = new global::System.Type[] { typeof(TextInputControlType), typeof(bool) };
	  private static global::System.Type[] swigMethodTypes23 = new global::System.Type[] { typeof(uint), typeof(uint), typeof(uint), typeof(uint) };
	  private static global::System.Type[] swigMethodTypes24 = new global::System.Type[] {  };
	  private static global::System.Type[] swigMethodTypes25 = new global::System.Type[] { typeof(string), typeof(string), typeof(ChildViewInfo) };
	  private static global::System.Type[] swigMethodTypes26 = new global::System.Type[] { typeof(FileSelectRequest) };
	  private static global::System.Type[] swigMethodTypes27 = new global::System.Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
	  private static global::System.Type[] swigMethodTypes28 = new global::System.Type[] { typeof(int) };
	  private static global::System.Type[] swigMethodTypes29 = new global::System.Type[] { typeof(int) };
	  private static global::System.Type[] swigMethodTypes30 = new global::System.Type[] { typeof(int) };
	  private static global::System.Type[] swigMethodTypes31 = new global::System.Type[] { typeof(string[]), typeof(string[]) };
	  /// <summary>
	  /// Delegate signatures as native code calls them. Objects travel as IntPtr and enums as int,
	  /// while strings and bools are marshalled directly.
	  /// </summary>
	  internal delegate void SwigDelegateBrowserViewListenerBase_0();
	  internal delegate int SwigDelegateBrowserViewListenerBase_1();
	  internal delegate void SwigDelegateBrowserViewListenerBase_2(System.IntPtr view);
	  internal delegate void SwigDelegateBrowserViewListenerBase_3(System.IntPtr handle, bool usesSharedMemory, int width, int height);
	  internal delegate void SwigDelegateBrowserViewListenerBase_4(int frameId, string validatedPath, bool isMainFrame, int statusCode, System.IntPtr headers);
	  internal delegate void SwigDelegateBrowserViewListenerBase_5(int frameId, string validatedPath, bool isMainFrame, string error);
	  internal delegate void SwigDelegateBrowserViewListenerBase_6(System.IntPtr request);
	  internal delegate void SwigDelegateBrowserViewListenerBase_7(int frameId, string path, bool isMainFrame);
	  internal delegate void SwigDelegateBrowserViewListenerBase_8(int frameId, string path, bool isMainFrame);
	  internal delegate void SwigDelegateBrowserViewListenerBase_9();
	  internal delegate void SwigDelegateBrowserViewListenerBase_10();
	  internal delegate void SwigDelegateBrowserViewListenerBase_11(string path);
	  internal delegate void SwigDelegateBrowserViewListenerBase_12(System.IntPtr error);
	  internal delegate void SwigDelegateBrowserViewListenerBase_13(int level, string message, string sourceId, int line);
	  internal delegate void SwigDelegateBrowserViewListenerBase_14(int cursor);
	  internal delegate void SwigDelegateBrowserViewListenerBase_15(string eventName, System.IntPtr arguments);
	  internal delegate void SwigDelegateBrowserViewListenerBase_16(string message, string defaultPrompt, string frameUrl, int messageType);
	  internal delegate void SwigDelegateBrowserViewListenerBase_17(bool isProxy, string host, uint port, string realm, string scheme);
	  internal delegate void SwigDelegateBrowserViewListenerBase_18(bool sharedMemory, uint width, uint height, System.IntPtr response);
	  internal delegate void SwigDelegateBrowserViewListenerBase_19(System.IntPtr surface, bool usesSharedMemory);
	  internal delegate void SwigDelegateBrowserViewListenerBase_20(string url, int status, System.IntPtr certificate, System.IntPtr response);
	  internal delegate void SwigDelegateBrowserViewListenerBase_21(System.IntPtr request);
	  internal delegate void SwigDelegateBrowserViewListenerBase_22(int type, bool canComposeInline);
	  internal delegate void SwigDelegateBrowserViewListenerBase_23(uint x, uint y, uint width, uint height);
	  internal delegate void SwigDelegateBrowserViewListenerBase_24();
	  /// <summary>
	  /// The only slot besides 1 whose delegate returns a value to native code.
	  /// </summary>
	  internal delegate bool SwigDelegateBrowserViewListenerBase_25(string openerUrl, string targetUrl, System.IntPtr childViewInfo);
	  internal delegate void SwigDelegateBrowserViewListenerBase_26(System.IntPtr request);
	  internal delegate void SwigDelegateBrowserViewListenerBase_27(int streamId, int channels, int bitDepth, int frequency);
	  internal delegate void SwigDelegateBrowserViewListenerBase_28(int streamId);
	  internal delegate void SwigDelegateBrowserViewListenerBase_29(int streamId);
	  internal delegate void SwigDelegateBrowserViewListenerBase_30(int streamId);
	  /// <summary>
	  /// Each history list is passed as a pointer to wide-char strings plus a count, two pairs in
	  /// all.
	  /// </summary>
	  internal delegate void SwigDelegateBrowserViewListenerBase_31(System.IntPtr previous, uint previousLength, System.IntPtr next, uint nextLength);

	  /// <summary>
	  /// This class's own native pointer, kept apart from the base wrapper's upcast one. It is set
	  /// by the internal constructor and zeroed by Dispose.
	  /// </summary>
	  private HandleRef swigCPtr;
	  /// <summary>
	  /// These fields keep each delegate handed to director_connect reachable for the wrapper's
	  /// lifetime.
	  /// </summary>
	  private SwigDelegateBrowserViewListenerBase_0 swigDelegate0;
	  /// <summary>
	  /// Null unless a subclass declares GetViewListenerType, just as swigDelegate18 and
	  /// swigDelegate19 are for the surface methods.
	  /// </summary>
	  private SwigDelegateBrowserViewListenerBase_1 swigDelegate1;
	  private SwigDelegateBrowserViewListenerBase_2 swigDelegate2;
	  private SwigDelegateBrowserViewListenerBase_3 swigDelegate3;
	  private SwigDelegateBrowserViewListenerBase_4 swigDelegate4;
	  private SwigDelegateBrowserViewListenerBase_5 swigDelegate5;
	  private SwigDelegateBrowserViewListenerBase_6 swigDelegate6;
	  private SwigDelegateBrowserViewListenerBase_7 swigDelegate7;
	  private SwigDelegateBrowserViewListenerBase_8 swigDelegate8;
	  private SwigDelegateBrowserViewListenerBase_9 swigDelegate9;
	  private SwigDelegateBrowserViewListenerBase_10 swigDelegate10;
	  private SwigDelegateBrowserViewListenerBase_11 swigDelegate11;
	  private SwigDelegateBrowserViewListenerBase_12 swigDelegate12;
	  private SwigDelegateBrowserViewListenerBase_13 swigDelegate13;
	  private SwigDelegateBrowserViewListenerBase_14 swigDelegate14;
	  private SwigDelegateBrowserViewListenerBase_15 swigDelegate15;
	  private SwigDelegateBrowserViewListenerBase_16 swigDelegate16;
	  private SwigDelegateBrowserViewListenerBase_17 swigDelegate17;
	  private SwigDelegateBrowserViewListenerBase_18 swigDelegate18;
	  private SwigDelegateBrowserViewListenerBase_19 swigDelegate19;
	  private SwigDelegateBrowserViewListenerBase_20 swigDelegate20;
	  private SwigDelegateBrowserViewListenerBase_21 swigDelegate21;
	  private SwigDelegateBrowserViewListenerBase_22 swigDelegate22;
	  private SwigDelegateBrowserViewListenerBase_23 swigDelegate23;
	  private SwigDelegateBrowserViewListenerBase_24 swigDelegate24;
	  private SwigDelegateBrowserViewListenerBase_25 swigDelegate25;
	  private SwigDelegateBrowserViewListenerBase_26 swigDelegate26;
	  private SwigDelegateBrowserViewListenerBase_27 swigDelegate27;
	  private SwigDelegateBrowserViewListenerBase_28 swigDelegate28;
	  private SwigDelegateBrowserViewListenerBase_29 swigDelegate29;
	  private SwigDelegateBrowserViewListenerBase_30 swigDelegate30;
	  private SwigDelegateBrowserViewListenerBase_31 swigDelegate31;
	}

}
