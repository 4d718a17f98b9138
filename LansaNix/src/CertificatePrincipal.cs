/*
 * Wraps a native certificate principal reached through swigCPtr and exposes its name fields to
 * managed code. Single-valued fields such as CommonName are converted from a native wide string on
 * every read. The four multi-valued fields are fetched only once. For each, the native count is
 * read first, then a pointer to a native array of string pointers, and GetStrings copies these
 * into a managed array that is cached in a private field. Instances are built only through the
 * internal constructor, whose caller decides whether the wrapper owns the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{

using System;
using System.Runtime.InteropServices;

public class CertificatePrincipal : IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper, so the wrapper stays reachable while a native call
  /// that receives the pointer is running; Dispose resets it to a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// Caches for the multi-valued fields, where null means not yet read. Once filled, the same array
  /// is returned on every later read, so a caller's edits are seen by other callers and later
  /// native changes are not.
  /// </summary>
  private string[] m_StreetAddressesStorage;
  private string[] m_OrganizationNames;
  private string[] m_OrganizationUnitNamesStorage;
  private string[] m_DomainComponentsStorage;

  internal CertificatePrincipal(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public string[] StreetAddresses {
    get {
      if (m_StreetAddressesStorage == null) {
        // The count is taken before the array pointer. With a count of zero, GetStrings returns an
        // empty array without reading the pointer at all.
        int count = (int)StreetAddressesCount;
        IntPtr temp = GetStreetAddresses();
        m_StreetAddressesStorage = GetStrings(temp, count);
      }
      return m_StreetAddressesStorage;
    } 
  }

  public string[] OrganizationNames {
    get {
      if (m_OrganizationNames == null) {
        int count = (int)OrganizationNamesCount;
        IntPtr temp = GetOrganizationNames();
        m_OrganizationNames = GetStrings(temp, count);
      }
      return m_OrganizationNames;
    } 
  }

  public string[] OrganizationUnitNames {
    get {
      if (m_OrganizationUnitNamesStorage == null) {
        int count = (int)OrganizationUnitNamesCount;
        IntPtr temp = GetOrganizationUnitNames();
        m_OrganizationUnitNamesStorage = GetStrings(temp, count);
      }
      return m_OrganizationUnitNamesStorage;
    } 
  }

  public string[] DomainComponents {
    get {
      if (m_DomainComponentsStorage == null) {
        int count = (int)DomainComponentsCount;
        IntPtr temp = GetDomainComponents();
        m_DomainComponentsStorage = GetStrings(temp, count);
      }
      return m_DomainComponentsStorage;
    } 
  }

  public string CommonName {
    get {
      // Not cached: each read converts the native wide string again and returns a new managed
      // string.
      string temp = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.CertificatePrincipal_CommonName_get(swigCPtr));
      return temp;
    } 
  }

  public string LocalityName {
    get {
      string temp = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.CertificatePrincipal_LocalityName_get(swigCPtr));
      return temp;
    } 
  }

  public string StateOrProvinceName {
    get {
      string temp = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.CertificatePrincipal_StateOrProvinceName_get(swigCPtr));
      return temp;
    } 
  }

  public string CountryName {
    get {
      string temp = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(LansaNix_NativePINVOKE.CertificatePrincipal_CountryName_get(swigCPtr));
      return temp;
    } 
  }

  /// <summary>
  /// Private counts of entries in each native array. The getters bound the copy loops in the public
  /// properties, and the setters write a new count into the native object.
  /// </summary>
  private uint StreetAddressesCount {
    set {
      LansaNix_NativePINVOKE.CertificatePrincipal_StreetAddressesCount_set(swigCPtr, value);
    } 
    get {
      uint ret = LansaNix_NativePINVOKE.CertificatePrincipal_StreetAddressesCount_get(swigCPtr);
      return ret;
    } 
  }

  private uint OrganizationNamesCount {
    set {
      LansaNix_NativePINVOKE.CertificatePrincipal_OrganizationNamesCount_set(swigCPtr, value);
    } 
    get {
      uint ret = LansaNix_NativePINVOKE.CertificatePrincipal_OrganizationNamesCount_get(swigCPtr);
      return ret;
    } 
  }

  private uint OrganizationUnitNamesCount {
    set {
      LansaNix_NativePINVOKE.CertificatePrincipal_OrganizationUnitNamesCount_set(swigCPtr, value);
    } 
    get {
      uint ret = LansaNix_NativePINVOKE.CertificatePrincipal_OrganizationUnitNamesCount_get(swigCPtr);
      return ret;
    } 
  }

  private uint DomainComponentsCount {
    set {
      LansaNix_NativePINVOKE.CertificatePrincipal_DomainComponentsCount_set(swigCPtr, value);
    } 
    get {
      uint ret = LansaNix_NativePINVOKE.CertificatePrincipal_DomainComponentsCount_get(swigCPtr);
      return ret;
    } 
  }

  internal static HandleRef getCPtr(CertificatePrincipal obj) {
    // A null wrapper maps to a zero handle, so the native side receives a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // An owning wrapper is not released here. The flag is cleared and a MethodAccessException
        // is raised, so the handle stays unchanged and SuppressFinalize is not reached.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  private string[] GetStrings(IntPtr strings, int count)
  {
    string[] result = new string[count];
    // Reads count pointer-sized slots from the native array and converts each one from a native
    // wide string. For example, with 8-byte pointers, entry 2 is read at offset 16.
    int ptrSize = Marshal.SizeOf(typeof(IntPtr));
    for (int i = 0; i < count; ++i) {
      result[i] = LansaNix_NativePINVOKE.SWIGWStringHelper.CreateWString(Marshal.ReadIntPtr(strings, i * ptrSize));
    }
    return result;
  }

  /// <summary>
  /// Returns the raw native array pointer. StreetAddresses pairs it with StreetAddressesCount to
  /// bound the read.
  /// </summary>
  public IntPtr GetStreetAddresses() {
    return LansaNix_NativePINVOKE.CertificatePrincipal_GetStreetAddresses(swigCPtr);
  }

  public IntPtr GetOrganizationNames() {
    return LansaNix_NativePINVOKE.CertificatePrincipal_GetOrganizationNames(swigCPtr);
  }

  public IntPtr GetOrganizationUnitNames() {
    return LansaNix_NativePINVOKE.CertificatePrincipal_GetOrganizationUnitNames(swigCPtr);
  }

  public IntPtr GetDomainComponents() {
    return LansaNix_NativePINVOKE.CertificatePrincipal_GetDomainComponents(swigCPtr);
  }
}

}
