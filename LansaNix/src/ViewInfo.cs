/*
 * Wraps a native record of view settings that ViewContext.CreateView receives through getCPtr.
 * Every property getter and setter goes straight to the native field, so no state is kept on the
 * managed side and a value set here is what native code reads. A wrapper made with the public
 * constructor owns the native record and deletes it on Dispose; the internal constructor may wrap
 * one without ownership.
 */
namespace LansaNix {
public class ViewInfo : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ViewInfo(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Allocates the native record and takes ownership; the starting field values are whatever native
  /// code sets.
  /// </summary>
  public ViewInfo() : this(LansaNix_NativePINVOKE.new_ViewInfo(), true) {
  }

  /// <summary>
  /// Width and Height are plain ints with no check here, so zero or negative values reach native
  /// code as given.
  /// </summary>
  public int Width {
    set {
      LansaNix_NativePINVOKE.ViewInfo_Width_set(swigCPtr, value);
    } 
    get {
      int ret = LansaNix_NativePINVOKE.ViewInfo_Width_get(swigCPtr);
      return ret;
    } 
  }
  public int Height {
    set {
      LansaNix_NativePINVOKE.ViewInfo_Height_set(swigCPtr, value);
    } 
    get {
      int ret = LansaNix_NativePINVOKE.ViewInfo_Height_get(swigCPtr);
      return ret;
    } 
  }
  public bool UsesSharedMemory {
    set {
      LansaNix_NativePINVOKE.ViewInfo_UsesSharedMemory_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_UsesSharedMemory_get(swigCPtr);
      return ret;
    } 
  }
  public bool SupportClickThrough {
    set {
      LansaNix_NativePINVOKE.ViewInfo_SupportClickThrough_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_SupportClickThrough_get(swigCPtr);
      return ret;
    } 
  }
  /// <summary>
  /// Passed through unchanged as a float; no range is enforced on this side.
  /// </summary>
  public float ClickThroughAlphaThreshold {
    set {
      LansaNix_NativePINVOKE.ViewInfo_ClickThroughAlphaThreshold_set(swigCPtr, value);
    } 
    get {
      float ret = LansaNix_NativePINVOKE.ViewInfo_ClickThroughAlphaThreshold_get(swigCPtr);
      return ret;
    } 
  }
  public bool IsTransparent {
    set {
      LansaNix_NativePINVOKE.ViewInfo_IsTransparent_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_IsTransparent_get(swigCPtr);
      return ret;
    } 
  }
  /// <summary>
  /// Stored as given; this wrapper applies no minimum or maximum.
  /// </summary>
  public int TargetFrameRate {
    set {
      LansaNix_NativePINVOKE.ViewInfo_TargetFrameRate_set(swigCPtr, value);
    } 
    get {
      int ret = LansaNix_NativePINVOKE.ViewInfo_TargetFrameRate_get(swigCPtr);
      return ret;
    } 
  }
  public bool IsOnDemand {
    set {
      LansaNix_NativePINVOKE.ViewInfo_IsOnDemand_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_IsOnDemand_get(swigCPtr);
      return ret;
    } 
  }
  public bool ControlTimeOnDemand {
    set {
      LansaNix_NativePINVOKE.ViewInfo_ControlTimeOnDemand_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_ControlTimeOnDemand_get(swigCPtr);
      return ret;
    } 
  }
  public bool ForceSoftwareRendering {
    set {
      LansaNix_NativePINVOKE.ViewInfo_ForceSoftwareRendering_set(swigCPtr, value);
    } 
    get {
      bool ret = LansaNix_NativePINVOKE.ViewInfo_ForceSoftwareRendering_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// A null info becomes a zero handle, which CreateView then passes to native code as a null
  /// pointer.
  /// </summary>
  internal static System.Runtime.InteropServices.HandleRef getCPtr(ViewInfo obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // The zeroed handle makes repeated Dispose calls do nothing.
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_ViewInfo(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

}

}
