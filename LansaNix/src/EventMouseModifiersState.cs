/*
 * Wraps a native record of which mouse buttons are held: left, middle and right. Each property
 * goes straight to the native field, with no managed copy. Ownership and disposal work as in the
 * keyboard modifiers wrapper: delete once, and only when owned.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

public class EventMouseModifiersState : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal EventMouseModifiersState(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Creates an owned native record that Dispose or the finalizer will delete.
  /// </summary>
  public EventMouseModifiersState() : this(LansaNix_NativePINVOKE.new_EventMouseModifiersState(), true) {
  }

  public bool IsLeftButtonDown {
    set {
      LansaNix_NativePINVOKE.EventMouseModifiersState_IsLeftButtonDown_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.EventMouseModifiersState_IsLeftButtonDown_get(swigCPtr);
      return ret;
    } 
  }

  public bool IsMiddleButtonDown {
    set {
      LansaNix_NativePINVOKE.EventMouseModifiersState_IsMiddleButtonDown_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.EventMouseModifiersState_IsMiddleButtonDown_get(swigCPtr);
      return ret;
    } 
  }

  public bool IsRightButtonDown {
    set {
      LansaNix_NativePINVOKE.EventMouseModifiersState_IsRightButtonDown_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.EventMouseModifiersState_IsRightButtonDown_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// A null wrapper maps to a zero handle.
  /// </summary>
  internal static HandleRef getCPtr(EventMouseModifiersState obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EventMouseModifiersState() {
    Dispose();
  }

  /// <summary>
  /// The lock, the cleared flag and the zeroed handle together make deletion happen at most once.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_EventMouseModifiersState(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
