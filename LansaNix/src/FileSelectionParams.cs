/*
 * Exposes native file-dialog parameters: mode, title, default file name and accepted MIME types.
 * Most properties read native fields on every access, and DialogTitle is the only writable one.
 * AcceptedMIMETypes is built once: it reads AcceptedMIMETypesCount and the native pointer array
 * from GetAcceptedMIMETypes, converts each entry in GetStrings, and caches the result.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

public class FileSelectionParams : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// Cache for AcceptedMIMETypes. It stays null until the first read, and after that, changes to
  /// the native list are not seen.
  /// </summary>
  private string[] m_AcceptedMIMETypesList = null;

  internal FileSelectionParams(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public string[] AcceptedMIMETypes {
    get {
      if (m_AcceptedMIMETypesList == null) {
        // The count and the array pointer must describe the same native list, because GetStrings
        // reads exactly count entries.
        int count = (int)AcceptedMIMETypesCount;
        IntPtr strings = GetAcceptedMIMETypes();
        m_AcceptedMIMETypesList = GetStrings(strings, count);
      }
      return m_AcceptedMIMETypesList;
    }
  }

  public FileSelectionMode Mode {
    get {
      FileSelectionMode ret = (FileSelectionMode)LansaNix_NativePINVOKE.FileSelectionParams_Mode_get(swigCPtr);
      return ret;
    } 
  }

  public string DialogTitle {
    set {
      LansaNix_NativePINVOKE.FileSelectionParams_DialogTitle_set(swigCPtr, value);
    } 
    get {
      string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.FileSelectionParams_DialogTitle_get(swigCPtr));
      return ret;
    } 
  }

  public string DefaultFileName {
    get {
      string ret = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.FileSelectionParams_DefaultFileName_get(swigCPtr));
      return ret;
    } 
  }

  public uint AcceptedMIMETypesCount {
    get {
      uint ret = LansaNix_NativePINVOKE.FileSelectionParams_AcceptedMIMETypesCount_get(swigCPtr);
      return ret;
    } 
  }

  public FileSelectionParams() : this(LansaNix_NativePINVOKE.new_FileSelectionParams(), true) {
  }

  internal static HandleRef getCPtr(FileSelectionParams obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FileSelectionParams() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          LansaNix_NativePINVOKE.delete_FileSelectionParams(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  private string[] GetStrings(IntPtr strings, int count) {
    // A count of 0 yields an empty array without reading through the pointer.
    string[] res = new String[count];
    // Entry i is read at byte offset size * i; with 8-byte pointers, entry 2 is at offset 16.
    int size = Marshal.SizeOf(typeof(IntPtr));
    for (int i = 0; i < count; ++i) {
      res[i] = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(Marshal.ReadIntPtr(strings, size * i));
    }
    return res;
  }

  /// <summary>
  /// Raw pointer to the native string array. Code that reads it directly has to limit its reads to
  /// AcceptedMIMETypesCount entries.
  /// </summary>
  public IntPtr GetAcceptedMIMETypes() {
    return LansaNix_NativePINVOKE.FileSelectionParams_GetAcceptedMIMETypes(swigCPtr);
  }
}

}
