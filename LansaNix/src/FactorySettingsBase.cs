/*
 * Wraps native factory settings: host directory, minidump writing and folder, proprietary codec
 * support and app group name. Each property reads or writes the native field directly.
 * HostDirectory and MinidumpFolder are read back through CreateWString, while the AppGroupName
 * getter returns a string directly. The three string properties are internal here, and
 * FactorySettings exposes them publicly through its own native setters.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

public class FactorySettingsBase : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FactorySettingsBase(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Internal, so only this assembly can create a bare base instance. It owns the native object it
  /// allocates.
  /// </summary>
  internal FactorySettingsBase() : this(LansaNix_NativePINVOKE.new_FactorySettingsBase(), true) {
  }

  /// <summary>
  /// Outside code sets this through FactorySettings.HostDirectory, which calls the native
  /// SetHostDirectory instead of this field setter.
  /// </summary>
  internal string HostDirectory {
    set {
      LansaNix_NativePINVOKE.FactorySettingsBase_HostDirectory_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.FactorySettingsBase_HostDirectory_get(swigCPtr));
      return ret;
    } 
  }

  public bool WriteMinidumps {
    set {
      LansaNix_NativePINVOKE.FactorySettingsBase_WriteMinidumps_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.FactorySettingsBase_WriteMinidumps_get(swigCPtr);
      return ret;
    } 
  }

  internal string MinidumpFolder {
    set {
      LansaNix_NativePINVOKE.FactorySettingsBase_MinidumpFolder_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.FactorySettingsBase_MinidumpFolder_get(swigCPtr));
      return ret;
    } 
  }

  public bool EnableSupportForProprietaryCodecs {
    set {
      LansaNix_NativePINVOKE.FactorySettingsBase_EnableSupportForProprietaryCodecs_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.FactorySettingsBase_EnableSupportForProprietaryCodecs_get(swigCPtr);
      return ret;
    } 
  }

  internal string AppGroupName {
    set {
      LansaNix_NativePINVOKE.FactorySettingsBase_AppGroupName_set(swigCPtr, value);
    } 
    get {
      // Returned without a CreateWString conversion, unlike the other two string getters in this
      // class.
      string ret = LansaNix_NativePINVOKE.FactorySettingsBase_AppGroupName_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// A null wrapper maps to a zero handle.
  /// </summary>
  internal static HandleRef getCPtr(FactorySettingsBase obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FactorySettingsBase() {
    Dispose();
  }

  public virtual void Dispose() {
    // When FactorySettings.Dispose reaches this method, swigCMemOwn is already false, so this step
    // only clears the upcast handle.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_FactorySettingsBase(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
