/*
 * Declares the native entry points the managed wrappers reach and the plumbing that turns native
 * errors into managed exceptions. The first time the class is used, its static constructor hands
 * native code two exception delegates. Native code calls one of them while a call is still
 * running, and that stores an exception in a per-thread SWIGPendingException slot. Most entry
 * points take the target native object as a HandleRef in their first argument and return any new
 * native object as a raw IntPtr. Two helper classes copy native UTF-16 text, alone or in pointer
 * tables, into managed strings.
 */
namespace LansaNix {

/// <summary>
/// The entry points of the native renderer library (LansaNix_Native; libLansaNix_Native.so on
/// Linux). Every entry point is named CSharp_LansaNix_ followed by the method name here.
/// Marshalling: bool is a 4-byte int; a string argument is UTF-8, except on the setters of the wide
/// fields, which take UTF-16; a returned string is a malloc'd UTF-8 copy that the runtime frees; the
/// wide getters return native-owned UTF-16 text that SWIGWStringHelper copies.
/// Native code reports errors by calling the exception callbacks registered by the static
/// constructor; the wrappers then throw the pending exception after the call returns.
/// </summary>
class LansaNix_NativePINVOKE {

  /// <summary>
  /// Shape of the callback native code calls to report a general error. The text arrives through
  /// default delegate string marshalling and becomes the message of the ApplicationException that
  /// SetPendingApplicationException builds.
  /// </summary>
  public delegate void ExceptionDelegate(string message);
  /// <summary>
  /// Shape of the callback for a null argument. Native code passes the message first and the
  /// parameter name second; SetPendingArgumentNullException swaps them into the order the exception
  /// constructor wants.
  /// </summary>
  public delegate void ExceptionArgumentDelegate(string message, string paramName);

  /// <summary>
  /// Held in static fields so the function pointers native code keeps stay valid.
  /// </summary>
  static ExceptionDelegate applicationDelegate = new ExceptionDelegate(SetPendingApplicationException);
  /// <summary>
  /// C# runs static field initializers in text order before the static constructor body. So both
  /// delegates already exist when the constructor passes them to native code; moving registration
  /// into an initializer placed above these fields would pass null delegates.
  /// </summary>
  static ExceptionArgumentDelegate argumentNullDelegate = new ExceptionArgumentDelegate(SetPendingArgumentNullException);

  /// <summary>
  /// Takes the general-error delegate first and the null-argument delegate second, and the runtime
  /// turns each into a function pointer. The static constructor is the only caller here, so
  /// registration runs once, when the type initializes.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="SWIGRegisterExceptionCallbacks_LansaNix_Native")]
  public static extern void SWIGRegisterExceptionCallbacks_LansaNix_Native(ExceptionDelegate applicationDelegate, ExceptionArgumentDelegate argumentNullDelegate);

  /// <summary>
  /// Chains instead of overwriting. Retrieve takes any exception already pending on this thread and
  /// clears the slot, and that exception becomes the InnerException of the new one. Example: native
  /// code reports "A" and then "B" in one call; the slot ends up holding ApplicationException("B")
  /// with InnerException ApplicationException("A"). With nothing pending, the inner exception is
  /// null.
  /// </summary>
  static void SetPendingApplicationException(string message) {
    SWIGPendingException.Set(new global::System.ApplicationException(message, SWIGPendingException.Retrieve()));
  }

  /// <summary>
  /// ArgumentNullException has no constructor that takes a parameter name together with an inner
  /// exception. So an earlier pending exception is folded into the message text instead of being
  /// chained.
  /// </summary>
  static void SetPendingArgumentNullException(string message, string paramName) {
    global::System.Exception e = SWIGPendingException.Retrieve();
    // Example: message "value missing" with a pending exception whose Message is "bad handle"
    // becomes "value missing Inner Exception: bad handle". Only that Message text survives; the
    // earlier exception object, its type and its stack are dropped.
    if (e != null) message = message + " Inner Exception: " + e.Message;
    // The constructor takes the parameter name first and the message second, the reverse of the
    // delegate's order. Retrieve above already emptied the slot, so this Set replaces nothing.
    SWIGPendingException.Set(new global::System.ArgumentNullException(paramName, message));
  }

  /// <summary>
  /// The class has an explicit static constructor, so the runtime runs it before the first access
  /// to any static member, including every extern below. The callbacks are therefore registered
  /// before any other entry point is reached through this class. If registration throws, type
  /// initialization fails and every later use of the class raises TypeInitializationException.
  /// </summary>
  static LansaNix_NativePINVOKE() {
    SWIGRegisterExceptionCallbacks_LansaNix_Native(applicationDelegate, argumentNullDelegate);
  }

  /// <summary>
  /// The exception native code raised during the current call on this thread, if any. Retrieve
  /// hands it over once and clears it.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an error raised during one thread's native
    /// call is never seen by another thread. The initializer runs only for the first thread, but
    /// null is every thread's default anyway, so all threads start empty.
    /// </summary>
    [global::System.ThreadStatic]
    private static global::System.Exception pendingException = null;

    /// <summary>
    /// Reports without consuming: reading Pending leaves the exception in place, so a later
    /// Retrieve still returns it.
    /// </summary>
    public static bool Pending {
      get {
        return pendingException != null;
      }
    }

    /// <summary>
    /// Overwrites whatever is pending. The two callbacks above call Retrieve first and carry the
    /// old exception along, so going through them keeps it. A direct Set drops any earlier
    /// exception that was not retrieved.
    /// </summary>
    public static void Set(global::System.Exception e) {
      pendingException = e;
    }

    /// <summary>
    /// Read-then-clear. After this returns the slot is null, so two Retrieve calls in a row give
    /// the exception and then null, and each exception is handed out at most once. No lock is
    /// needed because the slot belongs to the calling thread.
    /// </summary>
    public static global::System.Exception Retrieve() {
      global::System.Exception e = pendingException;
      pendingException = null;
      return e;
    }
  }

  /// <summary>
  /// Copies a native UTF-16 string (char16_t, on every platform) into a managed string; a zero
  /// pointer gives null.
  /// </summary>
  public class SWIGWStringHelper {
    /// <summary>
    /// Reads 16-bit units up to the first zero unit and copies them. The result stays valid after
    /// the native buffer changes or goes away, and the native memory is neither freed nor held
    /// here. Text with an embedded zero unit is cut off at that unit.
    /// </summary>
    public static string CreateWString(global::System.IntPtr cString) {
      return global::System.Runtime.InteropServices.Marshal.PtrToStringUni(cString);
    }
  }

  /// <summary>
  /// Copies a native array of count UTF-16 string pointers into a managed array.
  /// </summary>
  public class SolrovioWCharArrayToStringArrayHelper {
    /// <summary>
    /// Treats the array argument as a packed table of count pointers, each IntPtr.Size bytes wide.
    /// On a 64-bit process count 3 reads pointers at byte offsets 0, 8 and 16; on a 32-bit process,
    /// at 0, 4 and 8.
    /// </summary>
    public static string[] Convert(global::System.IntPtr array, int count) {
      // Count 0 gives an empty array and never reads the table, so a zero table pointer is
      // harmless in that case. A negative count makes this allocation throw OverflowException
      // before any native memory is read.
      string[] result = new string[count];
      // A zero entry in the table becomes a null element, because CreateWString returns null for a
      // zero pointer; the remaining elements are still read and filled.
      for (int i = 0; i < count; i++)
        result[i] = SWIGWStringHelper.CreateWString(global::System.Runtime.InteropServices.Marshal.ReadIntPtr(array, i * global::System.IntPtr.Size));
      // The returned array holds managed copies only, so it outlives the native table and the
      // strings it pointed to.
      return result;
    }
  }

  /// <summary>
  /// Takes one int and returns a 4-byte bool; what the number means is decided on the native side.
  /// No native object is passed, so the only prerequisites are the loaded library and the callback
  /// registration the static constructor performs first.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CheckUISDKVersionCompatible")]
  public static extern bool CheckUISDKVersionCompatible(int jarg1);

  /// <summary>
  /// Same managed signature as the compatibility check; only the entry point differs, so callers
  /// choose between the two by name.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CheckUISDKVersionExact")]
  public static extern bool CheckUISDKVersionExact(int jarg1);

  /// <summary>
  /// Returns a raw pointer to the native object that initialization produces. Each HandleRef
  /// argument is built by a wrapper's getCPtr, which yields a zero pointer for a null wrapper;
  /// ILogHandler is documented as one of these arguments. A HandleRef also keeps its wrapper from
  /// being collected until the call returns.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_InitializeLansaNix")]
  public static extern global::System.IntPtr InitializeLansaNix(int jarg1, string jarg2, global::System.Runtime.InteropServices.HandleRef jarg3, global::System.Runtime.InteropServices.HandleRef jarg4, int jarg5, global::System.Runtime.InteropServices.HandleRef jarg6);

  /// <summary>
  /// new_FactorySettingsBase returns the raw pointer that a wrapper stores in its HandleRef;
  /// delete_FactorySettingsBase, two entries below, receives that same object back through the
  /// HandleRef.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_FactorySettingsBase")]
  public static extern global::System.IntPtr new_FactorySettingsBase();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_FactorySettingsBase")]
  public static extern void delete_FactorySettingsBase(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// AppGroupName is a narrow-text field. The getter's string is a copy the runtime releases after
  /// converting it, and the setter passes the managed string through default marshalling for the
  /// duration of the call only.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettingsBase_AppGroupName_get")]
  public static extern string FactorySettingsBase_AppGroupName_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettingsBase_AppGroupName_set")]
  public static extern void FactorySettingsBase_AppGroupName_set(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  /// <summary>
  /// Both directions marshal bool as a 4-byte value, which keeps the getter and setter of this flag
  /// the same width as each other.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettingsBase_EnableSupportForProprietaryCodecs_get")]
  public static extern bool FactorySettingsBase_EnableSupportForProprietaryCodecs_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettingsBase_EnableSupportForProprietaryCodecs_set")]
  public static extern void FactorySettingsBase_EnableSupportForProprietaryCodecs_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Returns IntPtr rather than string because a string return would make the runtime free the
  /// buffer, which native code still owns. Pass the pointer to SWIGWStringHelper.CreateWString to
  /// get a managed copy; a zero pointer gives null.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettingsBase_HostDirectory_get")]
  public static extern global::System.IntPtr FactorySettingsBase_HostDirectory_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The pointer native code receives for the LPWStr argument is valid only during the call, so
  /// native code has to copy the text if it needs it afterwards. A null string reaches native code
  /// as a zero pointer.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettingsBase_HostDirectory_set")]
  public static extern void FactorySettingsBase_HostDirectory_set(global::System.Runtime.InteropServices.HandleRef jarg1, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]string jarg2);

  /// <summary>
  /// MinidumpFolder follows the HostDirectory pattern exactly: a raw-pointer UTF-16 getter and a
  /// UTF-16 setter.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettingsBase_MinidumpFolder_get")]
  public static extern global::System.IntPtr FactorySettingsBase_MinidumpFolder_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettingsBase_MinidumpFolder_set")]
  public static extern void FactorySettingsBase_MinidumpFolder_set(global::System.Runtime.InteropServices.HandleRef jarg1, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]string jarg2);

  /// <summary>
  /// Another 4-byte bool field; the getter reads native state on every call, and nothing on this
  /// side caches the value.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettingsBase_WriteMinidumps_get")]
  public static extern bool FactorySettingsBase_WriteMinidumps_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettingsBase_WriteMinidumps_set")]
  public static extern void FactorySettingsBase_WriteMinidumps_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Constructor and destructor for the derived settings type. Its raw pointer is turned into the
  /// base-type pointer through FactorySettings_SWIGUpcast, not used as the base pointer directly.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_FactorySettings")]
  public static extern global::System.IntPtr new_FactorySettings();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_FactorySettings")]
  public static extern void delete_FactorySettings(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Takes and returns a raw IntPtr, not a HandleRef. It maps a FactorySettings pointer to the
  /// pointer a FactorySettingsBase wrapper over the same native object should hold. Because no
  /// HandleRef is involved, this call keeps no wrapper alive.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettings_SWIGUpcast")]
  public static extern global::System.IntPtr FactorySettings_SWIGUpcast(global::System.IntPtr jarg1);

  /// <summary>
  /// Setter methods on the derived type, next to the base type's field setters. SetAppGroupName
  /// takes default-marshalled text, while SetHostDirectory and SetMinidumpFolder take UTF-16,
  /// matching the encodings of the base fields with the same names.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettings_SetAppGroupName")]
  public static extern void FactorySettings_SetAppGroupName(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettings_SetHostDirectory")]
  public static extern void FactorySettings_SetHostDirectory(global::System.Runtime.InteropServices.HandleRef jarg1, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]string jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FactorySettings_SetMinidumpFolder")]
  public static extern void FactorySettings_SetMinidumpFolder(global::System.Runtime.InteropServices.HandleRef jarg1, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]string jarg2);

  /// <summary>
  /// Context settings use the field pattern of the factory settings. AdditionalHostOptions,
  /// CachePath, CookiesResource and HTML5LocalStoragePath are UTF-16 with raw-pointer getters; the
  /// other text fields are narrow strings; flags are 4-byte bools and numbers are ints.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_ContextSettingsBase")]
  public static extern global::System.IntPtr new_ContextSettingsBase();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_ContextSettingsBase")]
  public static extern void delete_ContextSettingsBase(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// A raw-pointer getter like every UTF-16 field here: copy the result with CreateWString before
  /// native code changes the field again.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_AdditionalHostOptions_get")]
  public static extern global::System.IntPtr ContextSettingsBase_AdditionalHostOptions_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_AdditionalHostOptions_set")]
  public static extern void ContextSettingsBase_AdditionalHostOptions_set(global::System.Runtime.InteropServices.HandleRef jarg1, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]string jarg2);

  /// <summary>
  /// The flag getters and setters in this group all take the settings object's HandleRef, so the
  /// settings wrapper stays reachable for each call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_AllowCookies_get")]
  public static extern bool ContextSettingsBase_AllowCookies_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_AllowCookies_set")]
  public static extern void ContextSettingsBase_AllowCookies_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_CachePath_get")]
  public static extern global::System.IntPtr ContextSettingsBase_CachePath_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_CachePath_set")]
  public static extern void ContextSettingsBase_CachePath_set(global::System.Runtime.InteropServices.HandleRef jarg1, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]string jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_CookiesResource_get")]
  public static extern global::System.IntPtr ContextSettingsBase_CookiesResource_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_CookiesResource_set")]
  public static extern void ContextSettingsBase_CookiesResource_set(global::System.Runtime.InteropServices.HandleRef jarg1, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]string jarg2);

  /// <summary>
  /// Narrow-text field. Each get returns a new managed copy, so changing the returned string has no
  /// effect on the native setting.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_CustomUserAgentString_get")]
  public static extern string ContextSettingsBase_CustomUserAgentString_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_CustomUserAgentString_set")]
  public static extern void ContextSettingsBase_CustomUserAgentString_set(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  /// <summary>
  /// A plain int in both directions; the managed side passes the value as given and does no range
  /// check.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_DebuggerPort_get")]
  public static extern int ContextSettingsBase_DebuggerPort_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_DebuggerPort_set")]
  public static extern void ContextSettingsBase_DebuggerPort_set(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_DisableWebSecurity_get")]
  public static extern bool ContextSettingsBase_DisableWebSecurity_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_DisableWebSecurity_set")]
  public static extern void ContextSettingsBase_DisableWebSecurity_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_EnableClientAudioPlayback_get")]
  public static extern bool ContextSettingsBase_EnableClientAudioPlayback_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_EnableClientAudioPlayback_set")]
  public static extern void ContextSettingsBase_EnableClientAudioPlayback_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_EnableProxy_get")]
  public static extern bool ContextSettingsBase_EnableProxy_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_EnableProxy_set")]
  public static extern void ContextSettingsBase_EnableProxy_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_ForceDisablePluginFullscreen_get")]
  public static extern bool ContextSettingsBase_ForceDisablePluginFullscreen_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_ForceDisablePluginFullscreen_set")]
  public static extern void ContextSettingsBase_ForceDisablePluginFullscreen_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_HTML5LocalStoragePath_get")]
  public static extern global::System.IntPtr ContextSettingsBase_HTML5LocalStoragePath_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_HTML5LocalStoragePath_set")]
  public static extern void ContextSettingsBase_HTML5LocalStoragePath_set(global::System.Runtime.InteropServices.HandleRef jarg1, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]string jarg2);

  /// <summary>
  /// Subscription values cross as narrow strings in both directions, like CustomUserAgentString.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_SubscriptionEmail_get")]
  public static extern string ContextSettingsBase_SubscriptionEmail_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_SubscriptionEmail_set")]
  public static extern void ContextSettingsBase_SubscriptionEmail_set(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_SubscriptionKey_get")]
  public static extern string ContextSettingsBase_SubscriptionKey_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_SubscriptionKey_set")]
  public static extern void ContextSettingsBase_SubscriptionKey_set(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  /// <summary>
  /// UserAgent is a number, separate from the CustomUserAgentString text field above; what the int
  /// selects is defined on the native side.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_UserAgent_get")]
  public static extern int ContextSettingsBase_UserAgent_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ContextSettingsBase_UserAgent_set")]
  public static extern void ContextSettingsBase_UserAgent_set(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);

  /// <summary>
  /// Five constructors for SolrovioHandle, one native entry point per parameter list: none, int,
  /// IntPtr, string, and int followed by string. The numeric suffix on each name is what tells them
  /// apart.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_SolrovioHandle__SWIG_0")]
  public static extern global::System.IntPtr new_SolrovioHandle__SWIG_0();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_SolrovioHandle__SWIG_1")]
  public static extern global::System.IntPtr new_SolrovioHandle__SWIG_1(int jarg1);

  /// <summary>
  /// The IntPtr form hands a raw native value straight through; no HandleRef keeps any managed
  /// object alive for it.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_SolrovioHandle__SWIG_2")]
  public static extern global::System.IntPtr new_SolrovioHandle__SWIG_2(global::System.IntPtr jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_SolrovioHandle__SWIG_3")]
  public static extern global::System.IntPtr new_SolrovioHandle__SWIG_3(string jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_SolrovioHandle__SWIG_4")]
  public static extern global::System.IntPtr new_SolrovioHandle__SWIG_4(int jarg1, string jarg2);

  /// <summary>
  /// One destructor serves every constructor above, whichever overload created the object.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_SolrovioHandle")]
  public static extern void delete_SolrovioHandle(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// HandleValue is read and written as an int, and SharedMemoryName as narrow text, each as a
  /// separate native field.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_SolrovioHandle_HandleValue_get")]
  public static extern int SolrovioHandle_HandleValue_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_SolrovioHandle_HandleValue_set")]
  public static extern void SolrovioHandle_HandleValue_set(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_SolrovioHandle_SharedMemoryName_get")]
  public static extern string SolrovioHandle_SharedMemoryName_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_SolrovioHandle_SharedMemoryName_set")]
  public static extern void SolrovioHandle_SharedMemoryName_set(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  /// <summary>
  /// Every ViewInfo setter writes one native field per call, and no managed copy is kept, so a
  /// getter always asks native code for the current value.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_ViewInfo")]
  public static extern global::System.IntPtr new_ViewInfo();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_ViewInfo")]
  public static extern void delete_ViewInfo(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The threshold crosses as a 4-byte float. View_GetClickThroughAlphaThreshold and
  /// View_SetClickThroughAlphaThreshold further down use the same type.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_ClickThroughAlphaThreshold_get")]
  public static extern float ViewInfo_ClickThroughAlphaThreshold_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_ClickThroughAlphaThreshold_set")]
  public static extern void ViewInfo_ClickThroughAlphaThreshold_set(global::System.Runtime.InteropServices.HandleRef jarg1, float jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_ControlTimeOnDemand_get")]
  public static extern bool ViewInfo_ControlTimeOnDemand_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_ControlTimeOnDemand_set")]
  public static extern void ViewInfo_ControlTimeOnDemand_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_ForceSoftwareRendering_get")]
  public static extern bool ViewInfo_ForceSoftwareRendering_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_ForceSoftwareRendering_set")]
  public static extern void ViewInfo_ForceSoftwareRendering_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  /// <summary>
  /// ViewInfo sizes are signed ints, while View_Resize takes unsigned ones. A size moved from here
  /// to there needs an explicit conversion, and an unchecked conversion turns -1 into 4294967295.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_Height_get")]
  public static extern int ViewInfo_Height_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_Height_set")]
  public static extern void ViewInfo_Height_set(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);

  /// <summary>
  /// The on-demand, transparency and shared-memory flags each have a View query of the same name
  /// further down, all returned as 4-byte bools.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_IsOnDemand_get")]
  public static extern bool ViewInfo_IsOnDemand_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_IsOnDemand_set")]
  public static extern void ViewInfo_IsOnDemand_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_IsTransparent_get")]
  public static extern bool ViewInfo_IsTransparent_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_IsTransparent_set")]
  public static extern void ViewInfo_IsTransparent_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_SupportClickThrough_get")]
  public static extern bool ViewInfo_SupportClickThrough_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_SupportClickThrough_set")]
  public static extern void ViewInfo_SupportClickThrough_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  /// <summary>
  /// The frame rate is an int here and in View_GetTargetFramerate and View_SetTargetFramerate; note
  /// the different capitalisation of "Framerate" in those entry points.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_TargetFrameRate_get")]
  public static extern int ViewInfo_TargetFrameRate_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_TargetFrameRate_set")]
  public static extern void ViewInfo_TargetFrameRate_set(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_UsesSharedMemory_get")]
  public static extern bool ViewInfo_UsesSharedMemory_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_UsesSharedMemory_set")]
  public static extern void ViewInfo_UsesSharedMemory_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_Width_get")]
  public static extern int ViewInfo_Width_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewInfo_Width_set")]
  public static extern void ViewInfo_Width_set(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);

  /// <summary>
  /// ViewError pairs an int code with narrow-text Error. The getter returns a copy, so the text
  /// stays readable after the native object is deleted.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_ViewError")]
  public static extern global::System.IntPtr new_ViewError();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_ViewError")]
  public static extern void delete_ViewError(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewError_ErrorCode_get")]
  public static extern int ViewError_ErrorCode_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewError_ErrorCode_set")]
  public static extern void ViewError_ErrorCode_set(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewError_Error_get")]
  public static extern string ViewError_Error_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewError_Error_set")]
  public static extern void ViewError_Error_set(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  /// <summary>
  /// delete_View, View_Destroy and View_DeleteNativeInstance all take only the view's handle. Their
  /// managed signatures are identical, so the choice between them is made by name alone.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_View")]
  public static extern void delete_View(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Sends two narrow strings and a flag in one call. The strings are marshalled only for the
  /// duration of the call, and the void return means any outcome is reported some other way.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_AuthCredentialsResponse")]
  public static extern void View_AuthCredentialsResponse(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, string jarg3, bool jarg4);

  /// <summary>
  /// Registers one name the page can call. The string is that name, the ManagedCallback is what
  /// native code invokes, and the int comes back as the id argument of every invocation. The
  /// returned pointer is the binding's handle, the value BoundEventHandle carries and
  /// View_UnbindCall takes back. The delegate's function pointer works only while the delegate is
  /// referenced from managed code.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_BindCallImpl")]
  public static extern global::System.IntPtr View_BindCallImpl(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, LansaNix.Binding.ManagedCallback jarg3, int jarg4);

  /// <summary>
  /// Returns the raw pointer that an ImageData wrapper holds; that wrapper's Dispose never deletes
  /// the native image. The IntPtr argument is passed through untouched, so the runtime neither
  /// copies nor pins anything behind it.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_CreateImageData")]
  public static extern global::System.IntPtr View_CreateImageData(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, int jarg3, int jarg4, global::System.IntPtr jarg5, bool jarg6);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_DeleteNativeInstance")]
  public static extern void View_DeleteNativeInstance(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_Destroy")]
  public static extern void View_Destroy(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_DownloadUrl")]
  public static extern void View_DownloadUrl(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  /// <summary>
  /// Surface and frame calls report an int instead of a bool, so callers compare against values
  /// that native code defines.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_DrawSurface")]
  public static extern int View_DrawSurface(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Returns nothing, and the script text is valid on the native side only during the call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_ExecuteScript")]
  public static extern void View_ExecuteScript(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_FetchMouseOnUIQuery")]
  public static extern void View_FetchMouseOnUIQuery(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_FetchSurface")]
  public static extern int View_FetchSurface(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Takes a raw pointer instead of a managed array, so the runtime does no copying or pinning. The
  /// memory behind the pointer has to stay valid and in place for the whole call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetAudioData")]
  public static extern int View_GetAudioData(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2, global::System.IntPtr jarg3, int jarg4, int jarg5);

  /// <summary>
  /// Gives the raw pointer of the view's binder. The DotNetBinder entry points below take that
  /// object as their first HandleRef argument.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetBinder")]
  public static extern global::System.IntPtr View_GetBinder(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetClickThroughAlphaThreshold")]
  public static extern float View_GetClickThroughAlphaThreshold(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Returns the owning context as a raw pointer, with no HandleRef and no ownership change on this
  /// side.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetContext")]
  public static extern global::System.IntPtr View_GetContext(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The four path getters return native-owned UTF-16 as IntPtr, so each result needs
  /// CreateWString; a zero pointer becomes a null string. "Curent" is spelled that way in the entry
  /// point name, and the managed name has to match it.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetCurentViewPath")]
  public static extern global::System.IntPtr View_GetCurentViewPath(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetHeight")]
  public static extern int View_GetHeight(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// View ids are unsigned 32-bit values, the same type as ViewContext_GetContextId.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetId")]
  public static extern uint View_GetId(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetLastFailedPath")]
  public static extern global::System.IntPtr View_GetLastFailedPath(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetLastLoadedPath")]
  public static extern global::System.IntPtr View_GetLastLoadedPath(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetLastRequestedPath")]
  public static extern global::System.IntPtr View_GetLastRequestedPath(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetTargetFramerate")]
  public static extern int View_GetTargetFramerate(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The view type comes back as an int; its meaning is defined on the native side.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetViewType")]
  public static extern int View_GetViewType(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_GetWidth")]
  public static extern int View_GetWidth(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Returns an int, not a bool, unlike IsMouseOnView.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_HasMouseQueryFinished")]
  public static extern int View_HasMouseQueryFinished(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// IMEActivate passes a flag in; the other IME calls return 4-byte bools. IMESetComposition sends
  /// the composition text together with three unsigned ints whose meaning is defined on the native
  /// side.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_IMEActivate")]
  public static extern void View_IMEActivate(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_IMECancelComposition")]
  public static extern bool View_IMECancelComposition(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_IMEConfirmComposition")]
  public static extern bool View_IMEConfirmComposition(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_IMEIsActive")]
  public static extern bool View_IMEIsActive(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_IMESetComposition")]
  public static extern bool View_IMESetComposition(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, uint jarg3, uint jarg4, uint jarg5);

  /// <summary>
  /// One flag switches interception for the whole view; there is no per-URL argument.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_InterceptURLRequests")]
  public static extern void View_InterceptURLRequests(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_IsMouseOnView")]
  public static extern bool View_IsMouseOnView(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_IsOnDemand")]
  public static extern bool View_IsOnDemand(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_IsTransparent")]
  public static extern bool View_IsTransparent(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Sends two float coordinates and returns nothing. The mouse state is reported only by
  /// FetchMouseOnUIQuery, HasMouseQueryFinished and IsMouseOnView, not by this call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_IssueMouseOnUIQuery")]
  public static extern void View_IssueMouseOnUIQuery(global::System.Runtime.InteropServices.HandleRef jarg1, float jarg2, float jarg3);

  /// <summary>
  /// Passes the key event through its wrapper's HandleRef, which keeps that KeyEventData alive
  /// until native code returns. A null wrapper reaches native code as a zero pointer through
  /// getCPtr.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_KeyEvent")]
  public static extern void View_KeyEvent(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_KillFocus")]
  public static extern void View_KillFocus(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The path or URL is narrow text, marshalled only for this call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_Load")]
  public static extern void View_Load(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_MouseActivate")]
  public static extern void View_MouseActivate(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Like KeyEvent, the mouse event object crosses as a HandleRef that protects its wrapper during
  /// the call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_MouseEvent")]
  public static extern void View_MouseEvent(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_PeekFrameReady")]
  public static extern int View_PeekFrameReady(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_Redraw")]
  public static extern void View_Redraw(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Same shape as View_BindCallImpl, but for an event name: the string, the callback and the int
  /// id that is echoed back. The returned handle is released through View_UnregisterFromEvent, not
  /// View_UnbindCall, and the delegate must stay referenced in the same way.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_RegisterForEventImpl")]
  public static extern global::System.IntPtr View_RegisterForEventImpl(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, LansaNix.Binding.ManagedCallback jarg3, int jarg4);

  /// <summary>
  /// The flag is the only argument; whatever it selects happens on the native side.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_Reload")]
  public static extern void View_Reload(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Answers with a flag and narrow text in a single call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_ReplyToJavaScriptMessage")]
  public static extern void View_ReplyToJavaScriptMessage(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2, string jarg3);

  /// <summary>
  /// Two RequestFrame overloads as separate entry points: one with no argument and one taking a
  /// double. Both return an int result.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_RequestFrame__SWIG_0")]
  public static extern int View_RequestFrame__SWIG_0(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_RequestFrame__SWIG_1")]
  public static extern int View_RequestFrame__SWIG_1(global::System.Runtime.InteropServices.HandleRef jarg1, double jarg2);

  /// <summary>
  /// Width and height are unsigned. A C# int must be converted, and an unchecked conversion of a
  /// negative value wraps, so -1 arrives as 4294967295.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_Resize")]
  public static extern void View_Resize(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Unlike Resize, the camera size takes signed ints, so a negative value reaches native code as
  /// negative.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_SetCameraSize")]
  public static extern void View_SetCameraSize(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2, int jarg3);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_SetClickThroughAlphaThreshold")]
  public static extern void View_SetClickThroughAlphaThreshold(global::System.Runtime.InteropServices.HandleRef jarg1, float jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_SetFocus")]
  public static extern void View_SetFocus(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Volume and zoom both cross as 8-byte doubles; the managed side passes them without clamping.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_SetMasterVolume")]
  public static extern void View_SetMasterVolume(global::System.Runtime.InteropServices.HandleRef jarg1, double jarg2);

  /// <summary>
  /// An int code plus narrow text, the same pair ViewError stores.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_SetScriptError")]
  public static extern void View_SetScriptError(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2, string jarg3);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_SetTargetFramerate")]
  public static extern void View_SetTargetFramerate(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_SetZoomLevel")]
  public static extern void View_SetZoomLevel(global::System.Runtime.InteropServices.HandleRef jarg1, double jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_SupportsClickThrough")]
  public static extern bool View_SupportsClickThrough(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Passes the touch data wrapper's HandleRef plus an unsigned int; a null wrapper becomes a zero
  /// pointer.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_TouchEvent")]
  public static extern void View_TouchEvent(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2, uint jarg3);

  /// <summary>
  /// Sends only an event name. Events with arguments are serialized to a JSON array and sent
  /// through the view's binder instead of this entry point.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_TriggerEvent")]
  public static extern void View_TriggerEvent(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  /// <summary>
  /// Unbind and unregister calls take the handle as a raw IntPtr, the value BoundEventHandle.Handle
  /// holds. No managed wrapper exists for a binding, so there is nothing for a HandleRef to keep
  /// alive.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_UnbindCall")]
  public static extern void View_UnbindCall(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.IntPtr jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_UnbindObject")]
  public static extern void View_UnbindObject(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.IntPtr jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_UnregisterFromEvent")]
  public static extern void View_UnregisterFromEvent(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.IntPtr jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_View_UsesSharedMemory")]
  public static extern bool View_UsesSharedMemory(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Context destructor, taking the wrapper's handle like every other delete_ entry point.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_ViewContext")]
  public static extern void delete_ViewContext(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Adding and removing a whitelist entry take the same three strings and flag, so an entry is
  /// described the same way in both calls. ViewContext_ClearCrossOriginWhitelist takes only the
  /// context.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContext_AddCrossOriginWhitelistEntry")]
  public static extern void ViewContext_AddCrossOriginWhitelistEntry(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, string jarg3, string jarg4, bool jarg5);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContext_ClearCrossOriginWhitelist")]
  public static extern void ViewContext_ClearCrossOriginWhitelist(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Both CreateView overloads return void, so the new view is not handed back by this call. The
  /// second overload adds one more narrow string after the last HandleRef.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContext_CreateView__SWIG_0")]
  public static extern void ViewContext_CreateView__SWIG_0(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2, string jarg3, global::System.Runtime.InteropServices.HandleRef jarg4);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContext_CreateView__SWIG_1")]
  public static extern void ViewContext_CreateView__SWIG_1(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2, string jarg3, global::System.Runtime.InteropServices.HandleRef jarg4, string jarg5);

  /// <summary>
  /// Context-wide calls that take only the context handle and return nothing.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContext_FetchSurfaces")]
  public static extern void ViewContext_FetchSurfaces(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Context ids are unsigned 32-bit values.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContext_GetContextId")]
  public static extern uint ViewContext_GetContextId(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContext_RemoveCrossOriginWhitelistEntry")]
  public static extern void ViewContext_RemoveCrossOriginWhitelistEntry(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, string jarg3, string jarg4, bool jarg5);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContext_SaveCookies")]
  public static extern void ViewContext_SaveCookies(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Unlike the other context calls, Uninitialize reports a 4-byte bool result.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContext_Uninitialize")]
  public static extern bool ViewContext_Uninitialize(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContext_Update")]
  public static extern void ViewContext_Update(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_ViewContextFactory")]
  public static extern void delete_ViewContextFactory(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Takes two HandleRefs and a raw pointer and reports success as a bool. The raw pointer is not
  /// pinned or copied by the runtime.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContextFactory_CopySharedSurface")]
  public static extern bool ViewContextFactory_CopySharedSurface(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2, global::System.IntPtr jarg3);

  /// <summary>
  /// Returns one pointer and writes a second into the caller's out variable, so a single call
  /// yields two separate native values. DestroySharedTexture takes a texture back as a HandleRef.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContextFactory_CreateSharedTexture")]
  public static extern global::System.IntPtr ViewContextFactory_CreateSharedTexture(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2, uint jarg3, out global::System.IntPtr jarg4);

  /// <summary>
  /// The four CreateViewContext overloads take four, three, two and one HandleRef respectively;
  /// each is its own entry point. ContextListener is documented as one of these arguments, and a
  /// null one passes as a zero pointer.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContextFactory_CreateViewContext__SWIG_0")]
  public static extern global::System.IntPtr ViewContextFactory_CreateViewContext__SWIG_0(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2, global::System.Runtime.InteropServices.HandleRef jarg3, global::System.Runtime.InteropServices.HandleRef jarg4);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContextFactory_CreateViewContext__SWIG_1")]
  public static extern global::System.IntPtr ViewContextFactory_CreateViewContext__SWIG_1(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2, global::System.Runtime.InteropServices.HandleRef jarg3);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContextFactory_CreateViewContext__SWIG_2")]
  public static extern global::System.IntPtr ViewContextFactory_CreateViewContext__SWIG_2(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContextFactory_CreateViewContext__SWIG_3")]
  public static extern global::System.IntPtr ViewContextFactory_CreateViewContext__SWIG_3(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Factory teardown takes only the factory handle and returns nothing, unlike
  /// delete_ViewContextFactory, which is a separate entry point.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContextFactory_Destroy")]
  public static extern void ViewContextFactory_Destroy(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Reports whether the shared texture was released as a 4-byte bool.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewContextFactory_DestroySharedTexture")]
  public static extern bool ViewContextFactory_DestroySharedTexture(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

  /// <summary>
  /// Destructor for the listener base type; the ViewListener and BrowserViewListener types have
  /// their own delete_ entry points.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_ViewListenerBase")]
  public static extern void delete_ViewListenerBase(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// ViewListener constructor and destructor pair; the new object gets its managed callbacks
  /// through ViewListener_director_connect.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_ViewListener")]
  public static extern global::System.IntPtr new_ViewListener();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_ViewListener")]
  public static extern void delete_ViewListener(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// CreateSurface passes a flag, two unsigned sizes and a HandleRef; DestroySurface passes a
  /// HandleRef and a flag.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewListener_CreateSurface")]
  public static extern void ViewListener_CreateSurface(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2, uint jarg3, uint jarg4, global::System.Runtime.InteropServices.HandleRef jarg5);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewListener_DestroySurface")]
  public static extern void ViewListener_DestroySurface(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2, bool jarg3);

  /// <summary>
  /// The SwigExplicit entry points have exactly the same parameters as CreateSurface and
  /// DestroySurface. Only the entry point name differs, so a wrong choice still compiles.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewListener_CreateSurfaceSwigExplicitViewListener")]
  public static extern void ViewListener_CreateSurfaceSwigExplicitViewListener(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2, uint jarg3, uint jarg4, global::System.Runtime.InteropServices.HandleRef jarg5);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewListener_DestroySurfaceSwigExplicitViewListener")]
  public static extern void ViewListener_DestroySurfaceSwigExplicitViewListener(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2, bool jarg3);

  /// <summary>
  /// Listener type is an int; the SwigExplicit variant next to it has the same signature.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewListener_GetViewListenerType")]
  public static extern int ViewListener_GetViewListenerType(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewListener_GetViewListenerTypeSwigExplicitViewListener")]
  public static extern int ViewListener_GetViewListenerTypeSwigExplicitViewListener(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Maps a ViewListener pointer to the pointer a base-type wrapper should hold. Like the other
  /// upcasts, it uses raw IntPtrs and keeps no wrapper alive.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewListener_SWIGUpcast")]
  public static extern global::System.IntPtr ViewListener_SWIGUpcast(global::System.IntPtr jarg1);

  /// <summary>
  /// Hands native code one delegate per overridable method, 31 in all (SwigDelegateViewListener_0
  /// to _30 as jarg2 to jarg32). Position alone decides which native method each delegate serves,
  /// so the order must match the native side exactly. Each function pointer works only while its
  /// delegate stays referenced from managed code.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ViewListener_director_connect")]
  public static extern void ViewListener_director_connect(global::System.Runtime.InteropServices.HandleRef jarg1, ViewListener.SwigDelegateViewListener_0 jarg2, ViewListener.SwigDelegateViewListener_1 jarg3, ViewListener.SwigDelegateViewListener_2 jarg4, ViewListener.SwigDelegateViewListener_3 jarg5, ViewListener.SwigDelegateViewListener_4 jarg6, ViewListener.SwigDelegateViewListener_5 jarg7, ViewListener.SwigDelegateViewListener_6 jarg8, ViewListener.SwigDelegateViewListener_7 jarg9, ViewListener.SwigDelegateViewListener_8 jarg10, ViewListener.SwigDelegateViewListener_9 jarg11, ViewListener.SwigDelegateViewListener_10 jarg12, ViewListener.SwigDelegateViewListener_11 jarg13, ViewListener.SwigDelegateViewListener_12 jarg14, ViewListener.SwigDelegateViewListener_13 jarg15, ViewListener.SwigDelegateViewListener_14 jarg16, ViewListener.SwigDelegateViewListener_15 jarg17, ViewListener.SwigDelegateViewListener_16 jarg18, ViewListener.SwigDelegateViewListener_17 jarg19, ViewListener.SwigDelegateViewListener_18 jarg20, ViewListener.SwigDelegateViewListener_19 jarg21, ViewListener.SwigDelegateViewListener_20 jarg22, ViewListener.SwigDelegateViewListener_21 jarg23, ViewListener.SwigDelegateViewListener_22 jarg24, ViewListener.SwigDelegateViewListener_23 jarg25, ViewListener.SwigDelegateViewListener_24 jarg26, ViewListener.SwigDelegateViewListener_25 jarg27, ViewListener.SwigDelegateViewListener_26 jarg28, ViewListener.SwigDelegateViewListener_27 jarg29, ViewListener.SwigDelegateViewListener_28 jarg30, ViewListener.SwigDelegateViewListener_29 jarg31, ViewListener.SwigDelegateViewListener_30 jarg32);

  /// <summary>
  /// Browser listener base: constructor, destructor and upcast follow the ViewListener pattern.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_BrowserViewListenerBase")]
  public static extern global::System.IntPtr new_BrowserViewListenerBase();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_BrowserViewListenerBase")]
  public static extern void delete_BrowserViewListenerBase(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Raw-pointer upcast for the browser listener base, with the same rules as the ViewListener
  /// upcast.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_BrowserViewListenerBase_SWIGUpcast")]
  public static extern global::System.IntPtr BrowserViewListenerBase_SWIGUpcast(global::System.IntPtr jarg1);

  /// <summary>
  /// Takes 32 delegates (SwigDelegateBrowserViewListenerBase_0 to _31 as jarg2 to jarg33), one more
  /// than ViewListener. The positional order and the rule that every delegate must stay referenced
  /// are the same.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_BrowserViewListenerBase_director_connect")]
  public static extern void BrowserViewListenerBase_director_connect(global::System.Runtime.InteropServices.HandleRef jarg1, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_0 jarg2, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_1 jarg3, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_2 jarg4, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_3 jarg5, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_4 jarg6, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_5 jarg7, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_6 jarg8, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_7 jarg9, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_8 jarg10, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_9 jarg11, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_10 jarg12, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_11 jarg13, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_12 jarg14, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_13 jarg15, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_14 jarg16, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_15 jarg17, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_16 jarg18, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_17 jarg19, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_18 jarg20, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_19 jarg21, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_20 jarg22, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_21 jarg23, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_22 jarg24, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_23 jarg25, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_24 jarg26, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_25 jarg27, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_26 jarg28, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_27 jarg29, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_28 jarg30, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_29 jarg31, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_30 jarg32, BrowserViewListenerBase.SwigDelegateBrowserViewListenerBase_31 jarg33);

  /// <summary>
  /// The concrete browser listener has its own constructor and destructor, separate from those of
  /// its base.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_BrowserViewListener")]
  public static extern global::System.IntPtr new_BrowserViewListener();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_BrowserViewListener")]
  public static extern void delete_BrowserViewListener(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Surface calls with the same parameters as ViewListener_CreateSurface and
  /// ViewListener_DestroySurface, including SwigExplicit variants that differ only in entry point
  /// name.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_BrowserViewListener_CreateSurface")]
  public static extern void BrowserViewListener_CreateSurface(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2, uint jarg3, uint jarg4, global::System.Runtime.InteropServices.HandleRef jarg5);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_BrowserViewListener_DestroySurface")]
  public static extern void BrowserViewListener_DestroySurface(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2, bool jarg3);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_BrowserViewListener_CreateSurfaceSwigExplicitBrowserViewListener")]
  public static extern void BrowserViewListener_CreateSurfaceSwigExplicitBrowserViewListener(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2, uint jarg3, uint jarg4, global::System.Runtime.InteropServices.HandleRef jarg5);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_BrowserViewListener_DestroySurfaceSwigExplicitBrowserViewListener")]
  public static extern void BrowserViewListener_DestroySurfaceSwigExplicitBrowserViewListener(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2, bool jarg3);

  /// <summary>
  /// Listener type as an int, with a SwigExplicit variant of identical signature.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_BrowserViewListener_GetViewListenerType")]
  public static extern int BrowserViewListener_GetViewListenerType(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_BrowserViewListener_GetViewListenerTypeSwigExplicitBrowserViewListener")]
  public static extern int BrowserViewListener_GetViewListenerTypeSwigExplicitBrowserViewListener(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Upcast for the concrete browser listener; it takes and returns raw pointers only.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_BrowserViewListener_SWIGUpcast")]
  public static extern global::System.IntPtr BrowserViewListener_SWIGUpcast(global::System.IntPtr jarg1);

  /// <summary>
  /// Also 32 delegates (SwigDelegateBrowserViewListener_0 to _31 as jarg2 to jarg33). Each position
  /// maps to one native method, so inserting or reordering a delegate changes which callback native
  /// code reaches.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_BrowserViewListener_director_connect")]
  public static extern void BrowserViewListener_director_connect(global::System.Runtime.InteropServices.HandleRef jarg1, BrowserViewListener.SwigDelegateBrowserViewListener_0 jarg2, BrowserViewListener.SwigDelegateBrowserViewListener_1 jarg3, BrowserViewListener.SwigDelegateBrowserViewListener_2 jarg4, BrowserViewListener.SwigDelegateBrowserViewListener_3 jarg5, BrowserViewListener.SwigDelegateBrowserViewListener_4 jarg6, BrowserViewListener.SwigDelegateBrowserViewListener_5 jarg7, BrowserViewListener.SwigDelegateBrowserViewListener_6 jarg8, BrowserViewListener.SwigDelegateBrowserViewListener_7 jarg9, BrowserViewListener.SwigDelegateBrowserViewListener_8 jarg10, BrowserViewListener.SwigDelegateBrowserViewListener_9 jarg11, BrowserViewListener.SwigDelegateBrowserViewListener_10 jarg12, BrowserViewListener.SwigDelegateBrowserViewListener_11 jarg13, BrowserViewListener.SwigDelegateBrowserViewListener_12 jarg14, BrowserViewListener.SwigDelegateBrowserViewListener_13 jarg15, BrowserViewListener.SwigDelegateBrowserViewListener_14 jarg16, BrowserViewListener.SwigDelegateBrowserViewListener_15 jarg17, BrowserViewListener.SwigDelegateBrowserViewListener_16 jarg18, BrowserViewListener.SwigDelegateBrowserViewListener_17 jarg19, BrowserViewListener.SwigDelegateBrowserViewListener_18 jarg20, BrowserViewListener.SwigDelegateBrowserViewListener_19 jarg21, BrowserViewListener.SwigDelegateBrowserViewListener_20 jarg22, BrowserViewListener.SwigDelegateBrowserViewListener_21 jarg23, BrowserViewListener.SwigDelegateBrowserViewListener_22 jarg24, BrowserViewListener.SwigDelegateBrowserViewListener_23 jarg25, BrowserViewListener.SwigDelegateBrowserViewListener_24 jarg26, BrowserViewListener.SwigDelegateBrowserViewListener_25 jarg27, BrowserViewListener.SwigDelegateBrowserViewListener_26 jarg28, BrowserViewListener.SwigDelegateBrowserViewListener_27 jarg29, BrowserViewListener.SwigDelegateBrowserViewListener_28 jarg30, BrowserViewListener.SwigDelegateBrowserViewListener_29 jarg31, BrowserViewListener.SwigDelegateBrowserViewListener_30 jarg32, BrowserViewListener.SwigDelegateBrowserViewListener_31 jarg33);

  /// <summary>
  /// ChildViewInfo constructor and destructor pair.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_ChildViewInfo")]
  public static extern global::System.IntPtr new_ChildViewInfo();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_ChildViewInfo")]
  public static extern void delete_ChildViewInfo(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The getter returns a raw listener pointer, while the setter takes a HandleRef, so a null
  /// wrapper stores a zero pointer through getCPtr.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ChildViewInfo_Listener_get")]
  public static extern global::System.IntPtr ChildViewInfo_Listener_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ChildViewInfo_Listener_set")]
  public static extern void ChildViewInfo_Listener_set(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

  /// <summary>
  /// Same getter and setter shape for the nested ViewInfo: a raw pointer out and a HandleRef in.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ChildViewInfo_NewViewInfo_get")]
  public static extern global::System.IntPtr ChildViewInfo_NewViewInfo_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_ChildViewInfo_NewViewInfo_set")]
  public static extern void ChildViewInfo_NewViewInfo_set(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

  /// <summary>
  /// Binder destructor, taking the binder's HandleRef.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_DotNetBinder")]
  public static extern void delete_DotNetBinder(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The byte array is passed as a pointer to its data and carries no length of its own, so any
  /// length must come from the other arguments. Native code can rely on that pointer only during
  /// the call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_DotNetBinder_RawEvent")]
  public static extern void DotNetBinder_RawEvent(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, uint jarg3, uint jarg4, byte[] jarg5);

  /// <summary>
  /// Sends a result as an unsigned int plus raw bytes, with the same array marshalling as RawEvent.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_DotNetBinder_RawResult")]
  public static extern void DotNetBinder_RawResult(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2, byte[] jarg3);

  /// <summary>
  /// Ready and released callbacks each pass a BindingsCallback and an unsigned int. The delegate's
  /// function pointer works only while managed code keeps the delegate referenced.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_DotNetBinder_SetBindingsReadyCallback")]
  public static extern void DotNetBinder_SetBindingsReadyCallback(global::System.Runtime.InteropServices.HandleRef jarg1, DotNetBinder.BindingsCallback jarg2, uint jarg3);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_DotNetBinder_SetBindingsReleasedCallback")]
  public static extern void DotNetBinder_SetBindingsReleasedCallback(global::System.Runtime.InteropServices.HandleRef jarg1, DotNetBinder.BindingsCallback jarg2, uint jarg3);

  /// <summary>
  /// Takes the raw arguments pointer that native code handed to a ManagedCallback, not a HandleRef.
  /// The string result is a managed copy, which lets CallbackArguments keep the parsed values after
  /// the callback returns.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CallbackArguments_GetJSON")]
  public static extern string CallbackArguments_GetJSON(global::System.IntPtr jarg1);

  /// <summary>
  /// FileHandler constructor, destructor and a director_connect that takes exactly two delegates,
  /// SwigDelegateFileHandler_0 and _1, in that order.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_FileHandler")]
  public static extern global::System.IntPtr new_FileHandler();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_FileHandler")]
  public static extern void delete_FileHandler(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FileHandler_director_connect")]
  public static extern void FileHandler_director_connect(global::System.Runtime.InteropServices.HandleRef jarg1, FileHandler.SwigDelegateFileHandler_0 jarg2, FileHandler.SwigDelegateFileHandler_1 jarg3);

  /// <summary>
  /// FileSelectionParams constructor and destructor pair.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_FileSelectionParams")]
  public static extern global::System.IntPtr new_FileSelectionParams();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_FileSelectionParams")]
  public static extern void delete_FileSelectionParams(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The count and the pointer from GetAcceptedMIMETypes form the pointer-plus-count shape that
  /// SolrovioWCharArrayToStringArrayHelper.Convert takes. Convert takes an int count, so this uint
  /// has to be converted first.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FileSelectionParams_AcceptedMIMETypesCount_get")]
  public static extern uint FileSelectionParams_AcceptedMIMETypesCount_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// DefaultFileName can only be read, while DialogTitle can be read as a raw UTF-16 pointer and
  /// written as UTF-16.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FileSelectionParams_DefaultFileName_get")]
  public static extern global::System.IntPtr FileSelectionParams_DefaultFileName_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FileSelectionParams_DialogTitle_get")]
  public static extern global::System.IntPtr FileSelectionParams_DialogTitle_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FileSelectionParams_DialogTitle_set")]
  public static extern void FileSelectionParams_DialogTitle_set(global::System.Runtime.InteropServices.HandleRef jarg1, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]string jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FileSelectionParams_GetAcceptedMIMETypes")]
  public static extern global::System.IntPtr FileSelectionParams_GetAcceptedMIMETypes(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Returns an int that the FileSelectionMode enum names: 0 for Open, 1 for OpenMultiple and 2 for
  /// Save.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FileSelectionParams_Mode_get")]
  public static extern int FileSelectionParams_Mode_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// FileSelectRequest destructor, separate from the request's own Finish call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_FileSelectRequest")]
  public static extern void delete_FileSelectRequest(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Add sends one narrow string per call; Finish takes only the request.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FileSelectRequest_Add")]
  public static extern void FileSelectRequest_Add(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FileSelectRequest_Finish")]
  public static extern void FileSelectRequest_Finish(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Returns the request's parameters as a raw pointer, readable through the FileSelectionParams
  /// entry points above.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_FileSelectRequest_GetFileSelectionParams")]
  public static extern global::System.IntPtr FileSelectRequest_GetFileSelectionParams(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// URLRequestBase destructor.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_URLRequestBase")]
  public static extern void delete_URLRequestBase(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Looks up a header by narrow-text name and returns a managed copy of its value.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_URLRequestBase_GetExtraHeader")]
  public static extern string URLRequestBase_GetExtraHeader(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  /// <summary>
  /// GetExtraHeaderIndex returns a signed int, so it can carry negative values, while the header
  /// count returns a uint.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_URLRequestBase_GetExtraHeaderIndex")]
  public static extern int URLRequestBase_GetExtraHeaderIndex(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  /// <summary>
  /// The header count and GetExtraHeadersPointer come as two separate calls, so the count and the
  /// pointer should be read without a native change between them.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_URLRequestBase_GetExtraHeadersCount")]
  public static extern uint URLRequestBase_GetExtraHeadersCount(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_URLRequestBase_GetExtraHeadersPointer")]
  public static extern global::System.IntPtr URLRequestBase_GetExtraHeadersPointer(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The method comes back as narrow text copied by the runtime, while the referrer and URL come
  /// back as raw pointers that need CreateWString.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_URLRequestBase_GetMethod")]
  public static extern string URLRequestBase_GetMethod(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_URLRequestBase_GetReferrer")]
  public static extern global::System.IntPtr URLRequestBase_GetReferrer(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_URLRequestBase_GetURL")]
  public static extern global::System.IntPtr URLRequestBase_GetURL(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// A 4-byte bool existence check by name, as opposed to GetExtraHeader, which returns the value.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_URLRequestBase_HasExtraHeader")]
  public static extern bool URLRequestBase_HasExtraHeader(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2);

  /// <summary>
  /// Cancel reports its outcome as a bool; Destroy returns nothing.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_Cancel")]
  public static extern bool Download_Cancel(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_Destroy")]
  public static extern void Download_Destroy(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Byte counts are unsigned 32-bit values, so neither can exceed 4294967295. A progress ratio
  /// computed from them needs a guard against a total of 0; for example, 512 of 2048 bytes gives
  /// 0.25.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_GetDownloadedBytesSoFar")]
  public static extern uint Download_GetDownloadedBytesSoFar(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Filename, referrer and URL come back as raw pointers, each read with its own call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_GetFilename")]
  public static extern global::System.IntPtr Download_GetFilename(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_GetId")]
  public static extern uint Download_GetId(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_GetReferrer")]
  public static extern global::System.IntPtr Download_GetReferrer(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_GetTotalBytes")]
  public static extern uint Download_GetTotalBytes(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_GetURL")]
  public static extern global::System.IntPtr Download_GetURL(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The failed, cancelled and complete states are three separate bool queries, each a separate
  /// call.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_HasFailed")]
  public static extern bool Download_HasFailed(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_IsCancelled")]
  public static extern bool Download_IsCancelled(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Download_IsComplete")]
  public static extern bool Download_IsComplete(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Fingerprints and the serial number come back as bare pointers. The runtime copies or frees
  /// nothing behind them.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Certificate_GetFingerprint")]
  public static extern global::System.IntPtr Certificate_GetFingerprint(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Certificate_GetFingerprintCA")]
  public static extern global::System.IntPtr Certificate_GetFingerprintCA(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Certificate_GetSerialNumber")]
  public static extern global::System.IntPtr Certificate_GetSerialNumber(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Issuer and Subject are returned as raw pointers, without any HandleRef.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Certificate_Issuer_get")]
  public static extern global::System.IntPtr Certificate_Issuer_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Certificate_SerialNumberLength_get")]
  public static extern uint Certificate_SerialNumberLength_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Certificate_Subject_get")]
  public static extern global::System.IntPtr Certificate_Subject_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Validity bounds are both unsigned 32-bit values of the same type, so they compare directly
  /// with each other.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Certificate_ValidEnd_get")]
  public static extern uint Certificate_ValidEnd_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_Certificate_ValidStart_get")]
  public static extern uint Certificate_ValidStart_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Common, country, locality and state names come back as raw pointers.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_CommonName_get")]
  public static extern global::System.IntPtr CertificatePrincipal_CommonName_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_CountryName_get")]
  public static extern global::System.IntPtr CertificatePrincipal_CountryName_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// The domain component count has both a getter and a setter, and so do the other principal
  /// counts.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_DomainComponentsCount_get")]
  public static extern uint CertificatePrincipal_DomainComponentsCount_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_DomainComponentsCount_set")]
  public static extern void CertificatePrincipal_DomainComponentsCount_set(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Domain components, organization names, unit names and street addresses each come as a raw
  /// pointer with a matching count field, the same pointer-plus-count shape
  /// SolrovioWCharArrayToStringArrayHelper.Convert takes.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_GetDomainComponents")]
  public static extern global::System.IntPtr CertificatePrincipal_GetDomainComponents(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_GetOrganizationNames")]
  public static extern global::System.IntPtr CertificatePrincipal_GetOrganizationNames(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_GetOrganizationUnitNames")]
  public static extern global::System.IntPtr CertificatePrincipal_GetOrganizationUnitNames(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_GetStreetAddresses")]
  public static extern global::System.IntPtr CertificatePrincipal_GetStreetAddresses(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_LocalityName_get")]
  public static extern global::System.IntPtr CertificatePrincipal_LocalityName_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_OrganizationNamesCount_get")]
  public static extern uint CertificatePrincipal_OrganizationNamesCount_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_OrganizationNamesCount_set")]
  public static extern void CertificatePrincipal_OrganizationNamesCount_set(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_OrganizationUnitNamesCount_get")]
  public static extern uint CertificatePrincipal_OrganizationUnitNamesCount_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_OrganizationUnitNamesCount_set")]
  public static extern void CertificatePrincipal_OrganizationUnitNamesCount_set(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_StateOrProvinceName_get")]
  public static extern global::System.IntPtr CertificatePrincipal_StateOrProvinceName_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_StreetAddressesCount_get")]
  public static extern uint CertificatePrincipal_StreetAddressesCount_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificatePrincipal_StreetAddressesCount_set")]
  public static extern void CertificatePrincipal_StreetAddressesCount_set(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);

  /// <summary>
  /// CertificateErrorResponse destructor.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_CertificateErrorResponse")]
  public static extern void delete_CertificateErrorResponse(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// Cancel and continue both take only the response handle and return nothing.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificateErrorResponse_CancelRequest")]
  public static extern void CertificateErrorResponse_CancelRequest(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_CertificateErrorResponse_ContinueRequest")]
  public static extern void CertificateErrorResponse_ContinueRequest(global::System.Runtime.InteropServices.HandleRef jarg1);

  /// <summary>
  /// EventModifiersState constructor and destructor; each modifier below is a separate 4-byte bool
  /// field with its own getter and setter.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_EventModifiersState")]
  public static extern global::System.IntPtr new_EventModifiersState();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_EventModifiersState")]
  public static extern void delete_EventModifiersState(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsAltDown_get")]
  public static extern bool EventModifiersState_IsAltDown_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsAltDown_set")]
  public static extern void EventModifiersState_IsAltDown_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Caps Lock and Num Lock are read and written separately from the Alt, Ctrl, Meta and Shift
  /// flags around them.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsCapsOn_get")]
  public static extern bool EventModifiersState_IsCapsOn_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsCapsOn_set")]
  public static extern void EventModifiersState_IsCapsOn_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsCtrlDown_get")]
  public static extern bool EventModifiersState_IsCtrlDown_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsCtrlDown_set")]
  public static extern void EventModifiersState_IsCtrlDown_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsMetaDown_get")]
  public static extern bool EventModifiersState_IsMetaDown_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsMetaDown_set")]
  public static extern void EventModifiersState_IsMetaDown_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsNumLockOn_get")]
  public static extern bool EventModifiersState_IsNumLockOn_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsNumLockOn_set")]
  public static extern void EventModifiersState_IsNumLockOn_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsShiftDown_get")]
  public static extern bool EventModifiersState_IsShiftDown_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventModifiersState_IsShiftDown_set")]
  public static extern void EventModifiersState_IsShiftDown_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  /// <summary>
  /// EventMouseModifiersState constructor and destructor, with one bool field per mouse button.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_new_EventMouseModifiersState")]
  public static extern global::System.IntPtr new_EventMouseModifiersState();

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_delete_EventMouseModifiersState")]
  public static extern void delete_EventMouseModifiersState(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventMouseModifiersState_IsLeftButtonDown_get")]
  public static extern bool EventMouseModifiersState_IsLeftButtonDown_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventMouseModifiersState_IsLeftButtonDown_set")]
  public static extern void EventMouseModifiersState_IsLeftButtonDown_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventMouseModifiersState_IsMiddleButtonDown_get")]
  public static extern bool EventMouseModifiersState_IsMiddleButtonDown_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventMouseModifiersState_IsMiddleButtonDown_set")]
  public static extern void EventMouseModifiersState_IsMiddleButtonDown_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Like the left and middle buttons, the right button's state is one native field read or written
  /// per call, with no managed copy.
  /// </summary>
  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventMouseModifiersState_IsRightButtonDown_get")]
  public static extern bool EventMouseModifiersState_IsRightButtonDown_get(global::System.Runtime.InteropServices.HandleRef jarg1);

  [global::System.Runtime.InteropServices.DllImport("LansaNix_Native", EntryPoint="CSharp_LansaNix_EventMouseModifiersState_IsRightButtonDown_set")]
  public static extern void EventMouseModifiersState_IsRightButtonDown_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);
}

}
