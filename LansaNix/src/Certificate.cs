using System;
using System.Runtime.InteropServices;

namespace LansaNix
{
	/// <summary>
	/// Represents one certificate from a certificate chain.
	/// </summary>
	public class Certificate : global::System.IDisposable {
	  private HandleRef swigCPtr;
	  protected bool swigCMemOwn;
	  /// <summary>
	  /// cMemoryOwn false means Dispose only forgets the pointer and never deletes the native
	  /// certificate.
	  /// </summary>
	  internal Certificate(global::System.IntPtr cPtr, bool cMemoryOwn) {
		swigCMemOwn = cMemoryOwn;
		swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
	  }

		/// <summary>
		/// Filled on the first read and then returned as the same array. Changing its contents
		/// changes what later reads return. A SerialNumberLength of 0 gives an empty array.
		/// </summary>
		private byte[] m_SerialNumberStorage;

		/// <summary>
		/// Serial number of a certificate.
		/// <para>
		/// Intended to uniquely identify a certificate represented by the issuer and subject principals.
		/// Serial numbers are assigned by the certificate issuer and are not necessarily sequential.
		/// </para>
		/// </summary>
		public byte[] SerialNumber { 
			get
			{
				if(m_SerialNumberStorage == null)
				{
					int length = (int)SerialNumberLength;
					m_SerialNumberStorage = new byte[length];
					global::System.IntPtr ptr = GetSerialNumber();
					System.Runtime.InteropServices.Marshal.Copy(ptr, m_SerialNumberStorage, 0, length);
				}
				return m_SerialNumberStorage;
			}
		}

		private byte[] m_FingerprintStorage;

		/// <summary>
		/// The SHA-1 hash of this certificate.
		/// </summary>
		public byte[] Fingerprint { 
			get
			{
				// 20 bytes is the length of a SHA-1 digest. Exactly that many bytes are copied
				// from the returned pointer.
				const uint FingerprintLength = 20;

				if(m_FingerprintStorage == null)
				{
					m_FingerprintStorage = new byte[FingerprintLength];
					global::System.IntPtr ptr = GetFingerprint();
					System.Runtime.InteropServices.Marshal.Copy(ptr, m_FingerprintStorage, 0, (int)FingerprintLength);
				}
				return m_FingerprintStorage;
			}
		}

		private byte[] m_FingerprintCAStorage;

		/// <summary>
		/// The SHA-1 hash of a root Certificate Authority (CA) certificate that was used to validate a certificate.
		/// Can be used to determine the organization representing the CA and to identify a certificate by a unique fingerprint.
		/// </summary>
		public byte[] FingerprintCA { 
			get
			{
				const uint FingerprintLength = 20;

				if(m_FingerprintCAStorage == null)
				{
					m_FingerprintCAStorage = new byte[FingerprintLength];
					global::System.IntPtr ptr = GetFingerprintCA();
					System.Runtime.InteropServices.Marshal.Copy(ptr, m_FingerprintCAStorage, 0, (int)FingerprintLength);
				}
				return m_FingerprintCAStorage;
			}
		}

		private uint SerialNumberLength { get {
		uint ret = LansaNix_NativePINVOKE.Certificate_SerialNumberLength_get(swigCPtr);
		return ret;
	  } }

	  /// <summary>
	  /// Each read builds a new wrapper that does not own the native principal. A zero pointer
	  /// gives null.
	  /// </summary>
	  public CertificatePrincipal Subject { get {
		global::System.IntPtr cPtr = LansaNix_NativePINVOKE.Certificate_Subject_get(swigCPtr);
		CertificatePrincipal ret = (cPtr == global::System.IntPtr.Zero) ? null : new CertificatePrincipal(cPtr, false);
		return ret;
	  } }

	  public CertificatePrincipal Issuer { get {
		global::System.IntPtr cPtr = LansaNix_NativePINVOKE.Certificate_Issuer_get(swigCPtr);
		CertificatePrincipal ret = (cPtr == global::System.IntPtr.Zero) ? null : new CertificatePrincipal(cPtr, false);
		return ret;
	  } }

	  public uint ValidStart { get {
		uint ret = LansaNix_NativePINVOKE.Certificate_ValidStart_get(swigCPtr);
		return ret;
	  } }

	  public uint ValidEnd { get {
		uint ret = LansaNix_NativePINVOKE.Certificate_ValidEnd_get(swigCPtr);
		return ret;
	  } }

	  internal static System.Runtime.InteropServices.HandleRef getCPtr(Certificate obj) {
		return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
	  }

	  /// <summary>
	  /// There is no finalizer here. An owned instance throws MethodAccessException after clearing
	  /// the flag. The listener creates certificates without ownership, so Dispose there only
	  /// zeroes the handle. Byte arrays read before Dispose stay readable afterwards.
	  /// </summary>
	  public virtual void Dispose() {
		lock(this) {
			if(swigCPtr.Handle != global::System.IntPtr.Zero) {
				if (swigCMemOwn) {
				  swigCMemOwn = false;
				  throw new MethodAccessException("C++ destructor does not have public access");
				}
				swigCPtr = new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
			}
			global::System.GC.SuppressFinalize(this);
		}
	  }

	  private global::System.IntPtr GetSerialNumber() {
		global::System.IntPtr ret = LansaNix_NativePINVOKE.Certificate_GetSerialNumber(swigCPtr);
		return ret;
	  }

	  private global::System.IntPtr GetFingerprint() {
		global::System.IntPtr ret = LansaNix_NativePINVOKE.Certificate_GetFingerprint(swigCPtr);
		return ret;
	  }

	  private global::System.IntPtr GetFingerprintCA() {
		global::System.IntPtr ret = LansaNix_NativePINVOKE.Certificate_GetFingerprintCA(swigCPtr);
		return ret;
	  }
	}
}
