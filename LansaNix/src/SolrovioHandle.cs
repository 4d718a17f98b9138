/*
 * Wraps a native handle object that holds an integer handle value and a shared memory name, and
 * gives it value equality. Every public constructor creates a new native object that the wrapper
 * owns and deletes on Dispose or finalization. Equality and hashing both read HandleValue from the
 * native object at call time.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

using System;
using System.Runtime.InteropServices;

public class SolrovioHandle : IEquatable<SolrovioHandle>, IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SolrovioHandle(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public SolrovioHandle() : this(LansaNix_NativePINVOKE.new_SolrovioHandle__SWIG_0(), true) {
  }

  public SolrovioHandle(int handle) : this(LansaNix_NativePINVOKE.new_SolrovioHandle__SWIG_1(handle), true) {
  }

  public SolrovioHandle(IntPtr arg0) : this(LansaNix_NativePINVOKE.new_SolrovioHandle__SWIG_2(arg0), true) {
  }

  public SolrovioHandle(string sharedMemoryName) : this(LansaNix_NativePINVOKE.new_SolrovioHandle__SWIG_3(sharedMemoryName), true) {
  }

  public SolrovioHandle(int handle, string sharedMemoryName) : this(LansaNix_NativePINVOKE.new_SolrovioHandle__SWIG_4(handle, sharedMemoryName), true) {
  }

  public int HandleValue {
    set {
      LansaNix_NativePINVOKE.SolrovioHandle_HandleValue_set(swigCPtr, value);
    } 
    get {
      int ret = LansaNix_NativePINVOKE.SolrovioHandle_HandleValue_get(swigCPtr);
      return ret;
    } 
  }

  public string SharedMemoryName {
    set {
      LansaNix_NativePINVOKE.SolrovioHandle_SharedMemoryName_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.SolrovioHandle_SharedMemoryName_get(swigCPtr);
      return ret;
    } 
  }

  internal static HandleRef getCPtr(SolrovioHandle obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SolrovioHandle() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Deletes the native object only when owned, then zeroes the handle so later calls,
      // including the finalizer's, do nothing.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_SolrovioHandle(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
/// <summary>
/// The hash is the handle value itself, read anew on each call. Setting HandleValue while the
/// wrapper is a dictionary or set key changes its hash, and the entry can then no longer be found.
/// </summary>
public override int GetHashCode() {
  return HandleValue;
}

public override bool Equals(object obj) {
  var other = obj as SolrovioHandle;
  if (other == null)
    return false;
  return Equals(other);
}

public bool Equals(SolrovioHandle other) {
  if ((object)other == null)
    return false;
  // Only HandleValue is compared. Two handles with the same value but different SharedMemoryName
  // values are equal, and so are two wrappers of the same native object.
  return HandleValue == other.HandleValue;
}
}

}
