/* Stand-in for the native HTML-UI renderer library "LansaNix_Native": the records a real page's
 * traffic would hand to the listeners (URL requests, downloads, certificates and the answer to a
 * certificate error, file selection requests). The empty pages of this stand-in raise none of
 * them; these entry points serve the records as the native side keeps them. */
#include "lansanix.h"

/* A list of UTF-16 strings served as an array of pointers. */
struct WideList {
    std::vector<std::u16string> items;
    std::vector<const char16_t *> pointers;
    const char16_t *const *get() {
        pointers.clear();
        for (const std::u16string &s : items) pointers.push_back(s.c_str());
        return pointers.data();
    }
};

struct URLRequestBase {
    std::u16string url, referrer;
    std::string method = "GET";
    std::vector<std::pair<std::string, std::string>> headers;
    std::vector<const char *> pointers;
    int find(const char *field) const {
        for (size_t i = 0; i < headers.size(); i++)
            if (headers[i].first == ln_str(field)) return (int)i;
        return -1;
    }
};

LN_EXPORT void CSharp_LansaNix_delete_URLRequestBase(URLRequestBase *r) { delete r; }
LN_EXPORT const char16_t *CSharp_LansaNix_URLRequestBase_GetURL(URLRequestBase *r) { return r->url.c_str(); }
LN_EXPORT const char16_t *CSharp_LansaNix_URLRequestBase_GetReferrer(URLRequestBase *r) { return r->referrer.c_str(); }
LN_EXPORT char *CSharp_LansaNix_URLRequestBase_GetMethod(URLRequestBase *r) { return ln_strdup(r->method); }
LN_EXPORT int CSharp_LansaNix_URLRequestBase_GetExtraHeaderIndex(URLRequestBase *r, const char *field) { return r->find(field); }
LN_EXPORT int CSharp_LansaNix_URLRequestBase_HasExtraHeader(URLRequestBase *r, const char *field) { return r->find(field) >= 0; }
LN_EXPORT unsigned int CSharp_LansaNix_URLRequestBase_GetExtraHeadersCount(URLRequestBase *r) { return (unsigned int)r->headers.size(); }

LN_EXPORT char *CSharp_LansaNix_URLRequestBase_GetExtraHeader(URLRequestBase *r, const char *field) {
    int i = r->find(field);
    return i < 0 ? nullptr : ln_strdup(r->headers[i].second);
}

LN_EXPORT const char *const *CSharp_LansaNix_URLRequestBase_GetExtraHeadersPointer(URLRequestBase *r) {
    r->pointers.clear();
    for (const auto &h : r->headers) {
        r->pointers.push_back(h.first.c_str());
        r->pointers.push_back(h.second.c_str());
    }
    return r->pointers.data();
}

struct Download {
    unsigned int id = 0, totalBytes = 0, bytesSoFar = 0;
    std::u16string url, filename, referrer;
    bool complete = false, cancelled = false, failed = false;
};

LN_EXPORT void CSharp_LansaNix_Download_Destroy(Download *d) { delete d; }
LN_EXPORT unsigned int CSharp_LansaNix_Download_GetId(Download *d) { return d->id; }
LN_EXPORT const char16_t *CSharp_LansaNix_Download_GetURL(Download *d) { return d->url.c_str(); }
LN_EXPORT const char16_t *CSharp_LansaNix_Download_GetFilename(Download *d) { return d->filename.c_str(); }
LN_EXPORT const char16_t *CSharp_LansaNix_Download_GetReferrer(Download *d) { return d->referrer.c_str(); }
LN_EXPORT unsigned int CSharp_LansaNix_Download_GetTotalBytes(Download *d) { return d->totalBytes; }
LN_EXPORT unsigned int CSharp_LansaNix_Download_GetDownloadedBytesSoFar(Download *d) { return d->bytesSoFar; }
LN_EXPORT int CSharp_LansaNix_Download_IsComplete(Download *d) { return d->complete; }
LN_EXPORT int CSharp_LansaNix_Download_IsCancelled(Download *d) { return d->cancelled; }
LN_EXPORT int CSharp_LansaNix_Download_HasFailed(Download *d) { return d->failed; }

/* Only a download still running can be cancelled. */
LN_EXPORT int CSharp_LansaNix_Download_Cancel(Download *d) {
    if (d->complete || d->cancelled || d->failed) return 0;
    d->cancelled = true;
    return 1;
}

struct CertificatePrincipal {
    std::u16string CommonName, LocalityName, StateOrProvinceName, CountryName;
    WideList DomainComponents, OrganizationNames, OrganizationUnitNames, StreetAddresses;
};

#define LN_PRINCIPAL_NAME(F) \
    LN_EXPORT const char16_t *CSharp_LansaNix_CertificatePrincipal_##F##_get(CertificatePrincipal *p) { return p->F.c_str(); }
#define LN_PRINCIPAL_LIST(F) \
    LN_EXPORT unsigned int CSharp_LansaNix_CertificatePrincipal_##F##Count_get(CertificatePrincipal *p) { return (unsigned int)p->F.items.size(); } \
    LN_EXPORT void CSharp_LansaNix_CertificatePrincipal_##F##Count_set(CertificatePrincipal *p, unsigned int n) { p->F.items.resize(n); } \
    LN_EXPORT const char16_t *const *CSharp_LansaNix_CertificatePrincipal_Get##F(CertificatePrincipal *p) { return p->F.get(); }

LN_PRINCIPAL_NAME(CommonName)
LN_PRINCIPAL_NAME(LocalityName)
LN_PRINCIPAL_NAME(StateOrProvinceName)
LN_PRINCIPAL_NAME(CountryName)
LN_PRINCIPAL_LIST(DomainComponents)
LN_PRINCIPAL_LIST(OrganizationNames)
LN_PRINCIPAL_LIST(OrganizationUnitNames)
LN_PRINCIPAL_LIST(StreetAddresses)

struct Certificate {
    CertificatePrincipal Subject, Issuer;
    unsigned int ValidStart = 0, ValidEnd = 0;
    std::vector<unsigned char> serial;
    unsigned char fingerprint[20] = {}, fingerprintCA[20] = {};
};

LN_EXPORT void *CSharp_LansaNix_Certificate_Subject_get(Certificate *c) { return &c->Subject; }
LN_EXPORT void *CSharp_LansaNix_Certificate_Issuer_get(Certificate *c) { return &c->Issuer; }
LN_EXPORT unsigned int CSharp_LansaNix_Certificate_ValidStart_get(Certificate *c) { return c->ValidStart; }
LN_EXPORT unsigned int CSharp_LansaNix_Certificate_ValidEnd_get(Certificate *c) { return c->ValidEnd; }
LN_EXPORT unsigned int CSharp_LansaNix_Certificate_SerialNumberLength_get(Certificate *c) { return (unsigned int)c->serial.size(); }
LN_EXPORT const unsigned char *CSharp_LansaNix_Certificate_GetSerialNumber(Certificate *c) { return c->serial.data(); }
LN_EXPORT const unsigned char *CSharp_LansaNix_Certificate_GetFingerprint(Certificate *c) { return c->fingerprint; }
LN_EXPORT const unsigned char *CSharp_LansaNix_Certificate_GetFingerprintCA(Certificate *c) { return c->fingerprintCA; }

/* The answer to a certificate error: -1 until C# continues (1) or cancels (0) the request. */
struct CertificateErrorResponse {
    int decision = -1;
};

LN_EXPORT void CSharp_LansaNix_delete_CertificateErrorResponse(CertificateErrorResponse *r) { delete r; }
LN_EXPORT void CSharp_LansaNix_CertificateErrorResponse_ContinueRequest(CertificateErrorResponse *r) { r->decision = 1; }
LN_EXPORT void CSharp_LansaNix_CertificateErrorResponse_CancelRequest(CertificateErrorResponse *r) { r->decision = 0; }

struct FileSelectionParams {
    int Mode = 0;
    std::u16string DialogTitle, DefaultFileName;
    WideList mimeTypes;
};

LN_EXPORT void *CSharp_LansaNix_new_FileSelectionParams(void) { return new FileSelectionParams(); }
LN_EXPORT void CSharp_LansaNix_delete_FileSelectionParams(FileSelectionParams *p) { delete p; }
LN_EXPORT int CSharp_LansaNix_FileSelectionParams_Mode_get(FileSelectionParams *p) { return p->Mode; }
LN_EXPORT const char16_t *CSharp_LansaNix_FileSelectionParams_DialogTitle_get(FileSelectionParams *p) { return p->DialogTitle.c_str(); }
LN_EXPORT void CSharp_LansaNix_FileSelectionParams_DialogTitle_set(FileSelectionParams *p, const char16_t *v) { p->DialogTitle = ln_u16(v); }
LN_EXPORT const char16_t *CSharp_LansaNix_FileSelectionParams_DefaultFileName_get(FileSelectionParams *p) { return p->DefaultFileName.c_str(); }
LN_EXPORT unsigned int CSharp_LansaNix_FileSelectionParams_AcceptedMIMETypesCount_get(FileSelectionParams *p) { return (unsigned int)p->mimeTypes.items.size(); }
LN_EXPORT const char16_t *const *CSharp_LansaNix_FileSelectionParams_GetAcceptedMIMETypes(FileSelectionParams *p) { return p->mimeTypes.get(); }

/* A page's request to pick files: C# adds the chosen paths, then finishes it. */
struct FileSelectRequest {
    FileSelectionParams params;
    std::vector<std::string> files;
    bool finished = false;
};

LN_EXPORT void CSharp_LansaNix_delete_FileSelectRequest(FileSelectRequest *r) { delete r; }

/* The caller owns the copy it gets. */
LN_EXPORT void *CSharp_LansaNix_FileSelectRequest_GetFileSelectionParams(FileSelectRequest *r) { return new FileSelectionParams(r->params); }

LN_EXPORT void CSharp_LansaNix_FileSelectRequest_Add(FileSelectRequest *r, const char *path) {
    if (!r->finished) r->files.push_back(ln_str(path));
}

LN_EXPORT void CSharp_LansaNix_FileSelectRequest_Finish(FileSelectRequest *r) { r->finished = true; }
