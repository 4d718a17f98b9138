/*
 * Wraps a native record of keyboard modifier flags: Shift, Ctrl, Alt, Meta, Num Lock and Caps
 * Lock. Each property reads or writes the native field directly, so two wrappers over the same
 * pointer see each other's changes. Dispose and the finalizer free the native record once, and
 * only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

public class EventModifiersState : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal EventModifiersState(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Creates an owned native record. Its fields start with whatever values the native constructor
  /// gives them.
  /// </summary>
  public EventModifiersState() : this(LansaNix_NativePINVOKE.new_EventModifiersState(), true) {
  }

  public bool IsShiftDown {
    set {
      LansaNix_NativePINVOKE.EventModifiersState_IsShiftDown_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.EventModifiersState_IsShiftDown_get(swigCPtr);
      return ret;
    } 
  }

  public bool IsCtrlDown {
    set {
      LansaNix_NativePINVOKE.EventModifiersState_IsCtrlDown_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.EventModifiersState_IsCtrlDown_get(swigCPtr);
      return ret;
    } 
  }

  public bool IsAltDown {
    set {
      LansaNix_NativePINVOKE.EventModifiersState_IsAltDown_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.EventModifiersState_IsAltDown_get(swigCPtr);
      return ret;
    } 
  }

  public bool IsMetaDown {
    set {
      LansaNix_NativePINVOKE.EventModifiersState_IsMetaDown_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.EventModifiersState_IsMetaDown_get(swigCPtr);
      return ret;
    } 
  }

  public bool IsNumLockOn {
    set {
      LansaNix_NativePINVOKE.EventModifiersState_IsNumLockOn_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.EventModifiersState_IsNumLockOn_get(swigCPtr);
      return ret;
    } 
  }

  public bool IsCapsOn {
    set {
      LansaNix_NativePINVOKE.EventModifiersState_IsCapsOn_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.EventModifiersState_IsCapsOn_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// A null wrapper yields a zero handle instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr(EventModifiersState obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EventModifiersState() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native record only when owned. The flag is cleared first and the handle zeroed
  /// afterwards, so repeated calls do nothing further.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_EventModifiersState(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
