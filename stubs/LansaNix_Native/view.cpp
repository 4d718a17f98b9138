/* Stand-in for the native HTML-UI renderer library "LansaNix_Native": the View entry points
 * (lifetime, loading, paths, size, focus and input, frames, IME, images). Pages are empty and
 * script is not run; loading is carried out by ViewContext_Update (renderer.cpp). */
#include "lansanix.h"
#include <cstring>

LN_EXPORT void CSharp_LansaNix_View_Destroy(View *v) {
    LN_LOCK;
    ln_destroy_view(v);
}

LN_EXPORT void CSharp_LansaNix_View_DeleteNativeInstance(View *v) { CSharp_LansaNix_View_Destroy(v); }

LN_EXPORT void CSharp_LansaNix_delete_View(View *v) {
    LN_LOCK;
    ln_destroy_view(v);
    delete v;
}

LN_EXPORT void *CSharp_LansaNix_View_GetContext(View *v) { return v->context; }
LN_EXPORT unsigned int CSharp_LansaNix_View_GetId(View *v) { return v->id; }
LN_EXPORT int CSharp_LansaNix_View_GetViewType(View *v) { return v->listener ? ln_listener_type(v->listener) : LN_VIEW_STANDARD; }

/* ---- loading ---- */

LN_EXPORT void CSharp_LansaNix_View_Load(View *v, const char *path) {
    LN_LOCK;
    v->requested = ln_str(path);
    v->requestedW = ln_utf8_to_u16(v->requested);
    v->loadGeneration++;
}

LN_EXPORT void CSharp_LansaNix_View_Reload(View *v, int ignoreCache) {
    LN_LOCK;
    if (!v->current.empty()) v->requested = v->current;
    v->loadGeneration++;
}

LN_EXPORT const char16_t *CSharp_LansaNix_View_GetCurentViewPath(View *v) { return v->currentW.c_str(); }
LN_EXPORT const char16_t *CSharp_LansaNix_View_GetLastRequestedPath(View *v) { return v->requestedW.c_str(); }
LN_EXPORT const char16_t *CSharp_LansaNix_View_GetLastLoadedPath(View *v) { return v->loadedW.c_str(); }
LN_EXPORT const char16_t *CSharp_LansaNix_View_GetLastFailedPath(View *v) { return v->failedSet ? v->failedW.c_str() : nullptr; }

LN_EXPORT void CSharp_LansaNix_View_DownloadUrl(View *v, const char *path) { v->downloads.push_back(ln_str(path)); }

/* Page script is not run by this stand-in; the page's calls are played by the test hooks. */
LN_EXPORT void CSharp_LansaNix_View_ExecuteScript(View *v, const char *script) {}

/* No script dialog or authentication request is ever raised, so there is nothing to answer. */
LN_EXPORT void CSharp_LansaNix_View_ReplyToJavaScriptMessage(View *v, int success, const char *userInput) {}
LN_EXPORT void CSharp_LansaNix_View_AuthCredentialsResponse(View *v, const char *user, const char *password, int success) {}

LN_EXPORT void CSharp_LansaNix_View_InterceptURLRequests(View *v, int intercept) { v->interceptRequests = intercept != 0; }

/* ---- size, flags and frames ---- */

LN_EXPORT int CSharp_LansaNix_View_GetWidth(View *v) { return v->info.Width; }
LN_EXPORT int CSharp_LansaNix_View_GetHeight(View *v) { return v->info.Height; }

LN_EXPORT void CSharp_LansaNix_View_Resize(View *v, unsigned int width, unsigned int height) {
    v->info.Width = (int)width;
    v->info.Height = (int)height;
    v->frameRequested = true;
}

LN_EXPORT void CSharp_LansaNix_View_SetCameraSize(View *v, int width, int height) {
    v->cameraWidth = width;
    v->cameraHeight = height;
}

LN_EXPORT void CSharp_LansaNix_View_SetClickThroughAlphaThreshold(View *v, float t) { v->info.ClickThroughAlphaThreshold = t; }
LN_EXPORT float CSharp_LansaNix_View_GetClickThroughAlphaThreshold(View *v) { return v->info.ClickThroughAlphaThreshold; }
LN_EXPORT void CSharp_LansaNix_View_SetTargetFramerate(View *v, int fps) { v->info.TargetFrameRate = fps; }
LN_EXPORT int CSharp_LansaNix_View_GetTargetFramerate(View *v) { return v->info.TargetFrameRate; }
LN_EXPORT int CSharp_LansaNix_View_IsOnDemand(View *v) { return v->info.IsOnDemand; }
LN_EXPORT int CSharp_LansaNix_View_UsesSharedMemory(View *v) { return v->info.UsesSharedMemory; }
LN_EXPORT int CSharp_LansaNix_View_IsTransparent(View *v) { return v->info.IsTransparent; }
LN_EXPORT int CSharp_LansaNix_View_SupportsClickThrough(View *v) { return v->info.SupportClickThrough; }
LN_EXPORT void CSharp_LansaNix_View_SetZoomLevel(View *v, double zoom) { v->zoom = zoom; }
LN_EXPORT void CSharp_LansaNix_View_SetMasterVolume(View *v, double volume) { v->volume = volume; }

/* Frames: a requested (or, for a view that is not on demand, every) frame becomes ready at the next
 * ViewContext_Update; fetching takes it; drawing needs a fetched one. The pages have no pixels. */
LN_EXPORT void CSharp_LansaNix_View_Redraw(View *v) { v->frameRequested = true; }

LN_EXPORT int CSharp_LansaNix_View_RequestFrame__SWIG_0(View *v) {
    v->frameRequested = true;
    return LN_SUCCESS;
}

LN_EXPORT int CSharp_LansaNix_View_RequestFrame__SWIG_1(View *v, double time) { return CSharp_LansaNix_View_RequestFrame__SWIG_0(v); }
LN_EXPORT int CSharp_LansaNix_View_PeekFrameReady(View *v) { return v->frameReady ? LN_SUCCESS : LN_PENDING; }

LN_EXPORT int CSharp_LansaNix_View_FetchSurface(View *v) {
    if (!v->frameReady) return LN_PENDING;
    v->frameReady = false;
    v->surfaceFetched = true;
    return LN_SUCCESS;
}

LN_EXPORT int CSharp_LansaNix_View_DrawSurface(View *v) {
    if (!v->surfaceFetched) return LN_FAILURE;
    v->surfaceFetched = false;
    return LN_SUCCESS;
}

/* Audio: the empty pages play no streams. */
LN_EXPORT int CSharp_LansaNix_View_GetAudioData(View *v, int streamId, void *buffer, int size, int timeoutMs) { return 0; }

/* Images a page may use by name: width*height BGRA pixels, rows flipped on request. */
LN_EXPORT void *CSharp_LansaNix_View_CreateImageData(View *v, const char *name, int width, int height, void *data, int flipY) {
    Image &image = v->images[ln_str(name)];
    image.width = width;
    image.height = height;
    size_t row = (size_t)width * 4;
    image.pixels.assign(row * height, 0);
    if (data)
        for (int y = 0; y < height; y++)
            memcpy(&image.pixels[row * y], (const unsigned char *)data + row * (flipY ? height - 1 - y : y), row);
    return &image;
}

/* ---- focus and input ---- */

LN_EXPORT void CSharp_LansaNix_View_SetFocus(View *v) { v->focused = true; }
LN_EXPORT void CSharp_LansaNix_View_KillFocus(View *v) { v->focused = false; }
LN_EXPORT void CSharp_LansaNix_View_MouseActivate(View *v) { v->focused = true; }

/* The empty page has no element to receive input; a missing event is an error. */
LN_EXPORT void CSharp_LansaNix_View_MouseEvent(View *v, void *event) {
    if (!event) ln_raise_argument_null("MouseEventData is null", "arg0");
}

LN_EXPORT void CSharp_LansaNix_View_KeyEvent(View *v, void *event) {
    if (!event) ln_raise_argument_null("KeyEventData is null", "arg0");
}

LN_EXPORT void CSharp_LansaNix_View_TouchEvent(View *v, void *events, unsigned int count) {}

/* Is the point (normalized) on the UI? The empty page is fully transparent, so a transparent view
 * that lets clicks through has no UI under any point; any other view covers its whole area. */
LN_EXPORT void CSharp_LansaNix_View_IssueMouseOnUIQuery(View *v, float x, float y) {
    v->queryIssued = true;
    bool inside = x >= 0 && x <= 1 && y >= 0 && y <= 1;
    v->queryResult = inside && !(v->info.IsTransparent && v->info.SupportClickThrough);
}

LN_EXPORT int CSharp_LansaNix_View_HasMouseQueryFinished(View *v) { return v->queryIssued ? LN_SUCCESS : LN_FAILURE; }

LN_EXPORT void CSharp_LansaNix_View_FetchMouseOnUIQuery(View *v) {
    if (!v->queryIssued) return;
    v->mouseOnView = v->queryResult;
    v->queryIssued = false;
}

LN_EXPORT int CSharp_LansaNix_View_IsMouseOnView(View *v) { return v->mouseOnView; }

/* ---- IME ---- */

LN_EXPORT void CSharp_LansaNix_View_IMEActivate(View *v, int active) {
    v->imeActive = active != 0;
    if (!v->imeActive) v->composition.clear();
}

LN_EXPORT int CSharp_LansaNix_View_IMEIsActive(View *v) { return v->imeActive; }

LN_EXPORT int CSharp_LansaNix_View_IMESetComposition(View *v, const char *composition, unsigned int cursor, unsigned int start, unsigned int end) {
    if (!v->imeActive) return 0;
    v->composition = ln_str(composition);
    return 1;
}

LN_EXPORT int CSharp_LansaNix_View_IMEConfirmComposition(View *v, const char *composition) {
    if (!v->imeActive) return 0;
    v->composition.clear();
    return 1;
}

LN_EXPORT int CSharp_LansaNix_View_IMECancelComposition(View *v) {
    bool had = !v->composition.empty();
    v->composition.clear();
    return had;
}
