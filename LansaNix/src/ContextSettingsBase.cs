/*
 * Wraps a native context-settings object behind a HandleRef, so managed code can read and write
 * its fields through LansaNix_NativePINVOKE calls. Every property getter and setter forwards
 * straight to a native accessor using swigCPtr, so values live only on the native side and nothing
 * is cached here. Some string getters receive a native pointer and turn it into a managed string
 * with SWIGWStringHelper.CreateWString. The native object is released by Dispose, or by the
 * finalizer if Dispose was never called, and only when swigCMemOwn says this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

public class ContextSettingsBase : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper. The HandleRef keeps the wrapper reachable for the
  /// length of each native call that takes it, and Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must free the native object. It is cleared before deletion, so a second
  /// Dispose cannot free the object again.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer. Pass cMemoryOwn as false when something else frees the
  /// object.
  /// </summary>
  internal ContextSettingsBase(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Allocates a fresh native object and takes ownership of it, so Dispose or the finalizer will
  /// delete it.
  /// </summary>
  internal ContextSettingsBase() : this(LansaNix_NativePINVOKE.new_ContextSettingsBase(), true) {
  }

  public bool EnableProxy {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_EnableProxy_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ContextSettingsBase_EnableProxy_get(swigCPtr);
      return ret;
    } 
  }

  public bool AllowCookies {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_AllowCookies_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ContextSettingsBase_AllowCookies_get(swigCPtr);
      return ret;
    } 
  }

  internal string CookiesResource {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_CookiesResource_set(swigCPtr, value);
    } 
    get {
      // The native getter returns a pointer, which is converted here into a new managed string on
      // each read.
      string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.ContextSettingsBase_CookiesResource_get(swigCPtr));
      return ret;
    } 
  }

  internal string CachePath {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_CachePath_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.ContextSettingsBase_CachePath_get(swigCPtr));
      return ret;
    } 
  }

  internal string HTML5LocalStoragePath {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_HTML5LocalStoragePath_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.ContextSettingsBase_HTML5LocalStoragePath_get(swigCPtr));
      return ret;
    } 
  }

  public bool ForceDisablePluginFullscreen {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_ForceDisablePluginFullscreen_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ContextSettingsBase_ForceDisablePluginFullscreen_get(swigCPtr);
      return ret;
    } 
  }

  public bool DisableWebSecurity {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_DisableWebSecurity_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ContextSettingsBase_DisableWebSecurity_get(swigCPtr);
      return ret;
    } 
  }

  public int DebuggerPort {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_DebuggerPort_set(swigCPtr, value);
    } 
    get {
      int ret = LansaNix_NativePINVOKE.ContextSettingsBase_DebuggerPort_get(swigCPtr);
      return ret;
    } 
  }

  public bool EnableClientAudioPlayback {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_EnableClientAudioPlayback_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ContextSettingsBase_EnableClientAudioPlayback_get(swigCPtr);
      return ret;
    } 
  }

  public UserAgentType UserAgent {
    set {
      // The enum crosses the native boundary as its int value, and the getter casts the int back
      // to UserAgentType.
      LansaNix_NativePINVOKE.ContextSettingsBase_UserAgent_set(swigCPtr, (int)value);
    } 
    get {
      UserAgentType ret = (UserAgentType)LansaNix_NativePINVOKE.ContextSettingsBase_UserAgent_get(swigCPtr);
      return ret;
    } 
  }

  internal string CustomUserAgentString {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_CustomUserAgentString_set(swigCPtr, value);
    } 
    get {
      // Unlike CookiesResource, this getter returns the native result as a string directly, with
      // no CreateWString step.
      string ret = LansaNix_NativePINVOKE.ContextSettingsBase_CustomUserAgentString_get(swigCPtr);
      return ret;
    } 
  }

  public string SubscriptionEmail {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_SubscriptionEmail_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.ContextSettingsBase_SubscriptionEmail_get(swigCPtr);
      return ret;
    } 
  }

  public string SubscriptionKey {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_SubscriptionKey_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.ContextSettingsBase_SubscriptionKey_get(swigCPtr);
      return ret;
    } 
  }

  public string AdditionalHostOptions {
    set {
      LansaNix_NativePINVOKE.ContextSettingsBase_AdditionalHostOptions_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.ContextSettingsBase_AdditionalHostOptions_get(swigCPtr));
      return ret;
    } 
  }

  internal static HandleRef getCPtr(ContextSettingsBase obj) {
    // A null wrapper maps to a zero handle, so "no object" can be passed to native code without a
    // null check at the call site.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ContextSettingsBase() {
    // Runs only if Dispose was not called first, because Dispose suppresses finalization.
    Dispose();
  }

  public virtual void Dispose() {
    // Repeated calls are harmless: after the first run the handle is zero, so later calls only
    // suppress finalization again.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_ContextSettingsBase(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
