/*
 * Extends FactorySettingsBase with public path and group-name properties. Their setters go through
 * dedicated native Set methods on the derived object, while their getters read the base class
 * fields. The class keeps its own swigCPtr for the derived native object and passes the upcast
 * pointer to the base constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

public class FactorySettings : FactorySettingsBase {
  /// <summary>
  /// Pointer to the derived native object. It hides the base class's private field, which holds the
  /// upcast pointer.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// FactorySettings_SWIGUpcast converts cPtr into the base-class pointer used by the base
  /// accessors. Both layers share the single swigCMemOwn flag declared in the base.
  /// </summary>
  internal FactorySettings(IntPtr cPtr, bool cMemoryOwn) : base(LansaNix_NativePINVOKE.FactorySettings_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Writes through SetHostDirectory rather than the base field setter, and reads through the base
  /// class's internal getter.
  /// </summary>
  public new string HostDirectory {
    set {
      SetHostDirectory(value);
    }
    get {
      return base.HostDirectory;
    }
  }

  public new string MinidumpFolder {
    set {
      SetMinidumpFolder(value);
    }
    get {
      return base.MinidumpFolder;
    }
  }

  public new string AppGroupName {
    set {
      SetAppGroupName(value);
    }
    get {
      return base.AppGroupName;
    }
  }

  public FactorySettings() : this(LansaNix_NativePINVOKE.new_FactorySettings(), true) {
  }

  internal static new HandleRef getCPtr(FactorySettings obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FactorySettings() {
    Dispose();
  }

  /// <summary>
  /// Deletes through the derived pointer first. swigCMemOwn is already false when base.Dispose
  /// runs, so the base only zeroes its own handle and does not delete a second time.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_FactorySettings(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public void SetHostDirectory(string hostDirectory) {
    LansaNix_NativePINVOKE.FactorySettings_SetHostDirectory(swigCPtr, hostDirectory);
  }

  public void SetMinidumpFolder(string minidumpFolder) {
    LansaNix_NativePINVOKE.FactorySettings_SetMinidumpFolder(swigCPtr, minidumpFolder);
  }

  public void SetAppGroupName(string appGroupName) {
    LansaNix_NativePINVOKE.FactorySettings_SetAppGroupName(swigCPtr, appGroupName);
  }

}

}
