using System;
using System.Runtime.InteropServices;

namespace LansaNix
{
	/// <summary>
	/// This object provides a method of continuing or cancelling a request in response to an SSL certificate error.
	/// </summary>
	public class CertificateErrorResponse : global::System.IDisposable {
	  private HandleRef swigCPtr;
	  protected bool swigCMemOwn;
	  internal CertificateErrorResponse(global::System.IntPtr cPtr, bool cMemoryOwn) {
		swigCMemOwn = cMemoryOwn;
		swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
	  }

	  internal static System.Runtime.InteropServices.HandleRef getCPtr(CertificateErrorResponse obj) {
		return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
	  }

	  ~CertificateErrorResponse() {
		Dispose();
	  }

	  /// <summary>
	  /// The native response is deleted only if this wrapper owns it. The listener passes false, so
	  /// disposing its argument only zeroes the handle.
	  /// </summary>
	  public virtual void Dispose() {
		lock(this) {
			if(swigCPtr.Handle != global::System.IntPtr.Zero) {
				if (swigCMemOwn) {
				  swigCMemOwn = false;
				  LansaNix_NativePINVOKE.delete_CertificateErrorResponse(swigCPtr);
				}
				swigCPtr = new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
			}
			global::System.GC.SuppressFinalize(this);
		}
	  }

	  /// <summary>
	  /// Continues a request in progress.
	  /// </summary>
	  public virtual void ContinueRequest() {
		// The call uses the current handle. After Dispose that handle is zero.
		LansaNix_NativePINVOKE.CertificateErrorResponse_ContinueRequest(swigCPtr);
	  }
	  
	  /// <summary>
	  /// Cancels a request in progress.
	  /// </summary>
	  public virtual void CancelRequest() {
		LansaNix_NativePINVOKE.CertificateErrorResponse_CancelRequest(swigCPtr);
	  }
	}
}
