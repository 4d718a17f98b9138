namespace LansaNix {

/// <summary>
/// Reason a certificate was refused; passed to OnCertificateError as an int.
/// </summary>
public enum CertificateStatus {
  Invalid = 0,
  Expired,
  Revoked,
  UnknownAuthority
}

}
