/* Stand-in for the native HTML-UI renderer library "LansaNix_Native": exception callbacks, the SDK
 * version checks, the licence check (every key is refused, so no factory is ever made here), the
 * view-context factory, view contexts and their per-frame pump (ViewContext_Update), which tells
 * each view's listener of its creation and of every page load. */
#include "lansanix.h"
#include <cstdlib>
#include <cstring>

typedef void (*ApplicationCallback)(const char *message);
typedef void (*ArgumentNullCallback)(const char *message, const char *param);
static ApplicationCallback application_callback;
static ArgumentNullCallback argument_null_callback;

/* SDK version 1.0.0 as (major << 16) | (minor << 8) | patch; same major is compatible */
static const int kSdkVersion = 0x010000;

static std::map<unsigned int, View *> views_by_id;
static unsigned int next_view_id = 1, next_context_id = 1;

std::recursive_mutex &ln_lock() {
    static std::recursive_mutex m;
    return m;
}

void ln_raise_application(const char *message) {
    if (application_callback) application_callback(message);
}

void ln_raise_argument_null(const char *message, const char *param) {
    if (argument_null_callback) argument_null_callback(message, param);
}

char *ln_strdup(const std::string &s) { return strdup(s.c_str()); }
std::string ln_str(const char *s) { return s ? s : ""; }
std::u16string ln_u16(const char16_t *s) { return s ? s : u""; }

std::u16string ln_utf8_to_u16(const std::string &s) {
    std::u16string out;
    for (size_t i = 0; i < s.size();) {
        unsigned char c = s[i];
        int n = c < 0x80 ? 0 : c < 0xE0 ? 1 : c < 0xF0 ? 2 : 3;
        uint32_t cp = n == 0 ? c : c & (0x3F >> n);
        for (int k = 1; k <= n && i + k < s.size(); k++) cp = (cp << 6) | (s[i + k] & 0x3F);
        i += n + 1;
        if (cp >= 0x10000) {
            cp -= 0x10000;
            out += char16_t(0xD800 + (cp >> 10));
            out += char16_t(0xDC00 + (cp & 0x3FF));
        } else {
            out += char16_t(cp);
        }
    }
    return out;
}

View *ln_find_view(unsigned int id) {
    auto it = views_by_id.find(id);
    return it == views_by_id.end() ? nullptr : it->second;
}

/* A destroyed view stops calling back. Its memory stays: other wrappers may still address it. */
void ln_destroy_view(View *v) {
    if (v->destroyed) return;
    v->destroyed = true;
    v->pageReady = false;
    v->registrations.clear();
    views_by_id.erase(v->id);
    if (v->context) {
        auto &list = v->context->views;
        for (size_t i = 0; i < list.size(); i++)
            if (list[i] == v) { list.erase(list.begin() + i); break; }
    }
}

void ln_listener_gone(Listener *l) {
    for (auto &entry : views_by_id)
        if (entry.second->listener == l) entry.second->listener = nullptr;
}

LN_EXPORT void SWIGRegisterExceptionCallbacks_LansaNix_Native(ApplicationCallback application, ArgumentNullCallback argumentNull) {
    application_callback = application;
    argument_null_callback = argumentNull;
}

LN_EXPORT int CSharp_LansaNix_CheckUISDKVersionExact(int version) { return version == kSdkVersion; }
LN_EXPORT int CSharp_LansaNix_CheckUISDKVersionCompatible(int version) { return (version >> 16) == (kSdkVersion >> 16) && version <= kSdkVersion; }

/* The licence check: no key is accepted, whatever it is. */
LN_EXPORT void *CSharp_LansaNix_InitializeLansaNix(int sdkVersion, const char *licenseKey, void *factorySettings, void *renderingParameters, int severity, void *logHandler) {
    ln_raise_application("License key refused");
    return nullptr;
}

/* ---- view context factory ---- */

static Context *create_context(Factory *f) {
    LN_LOCK;
    if (!f || f->destroyed) return nullptr;
    Context *c = new Context();
    c->id = next_context_id++;
    c->factory = f;
    f->contexts.push_back(c);
    return c;
}

static bool uninitialize(Context *c) {
    if (!c->initialized) return false;
    c->initialized = false;
    while (!c->views.empty()) {
        View *v = c->views.back();
        ln_destroy_view(v);
        v->context = nullptr;
    }
    return true;
}

LN_EXPORT void *CSharp_LansaNix_ViewContextFactory_CreateViewContext__SWIG_0(Factory *f, void *settings, void *listener, void *fileHandler) { return create_context(f); }
LN_EXPORT void *CSharp_LansaNix_ViewContextFactory_CreateViewContext__SWIG_1(Factory *f, void *settings, void *listener) { return create_context(f); }
LN_EXPORT void *CSharp_LansaNix_ViewContextFactory_CreateViewContext__SWIG_2(Factory *f, void *settings) { return create_context(f); }
LN_EXPORT void *CSharp_LansaNix_ViewContextFactory_CreateViewContext__SWIG_3(Factory *f) { return create_context(f); }

LN_EXPORT void CSharp_LansaNix_ViewContextFactory_Destroy(Factory *f) {
    LN_LOCK;
    for (Context *c : f->contexts) uninitialize(c);
    f->destroyed = true;
}

LN_EXPORT void CSharp_LansaNix_delete_ViewContextFactory(Factory *f) {
    LN_LOCK;
    CSharp_LansaNix_ViewContextFactory_Destroy(f);
    for (Context *c : f->contexts) delete c;
    delete f;
}

/* Shared textures: a handle owning width*height BGRA pixels; *textureSurface points at them. */
LN_EXPORT void *CSharp_LansaNix_ViewContextFactory_CreateSharedTexture(Factory *f, unsigned int width, unsigned int height, void **textureSurface) {
    static int next_texture = 1;
    SolrovioHandle *h = new SolrovioHandle();
    h->HandleValue = next_texture++;
    h->SharedMemoryName = "LansaNix_Texture_" + std::to_string(h->HandleValue);
    h->pixels.assign((size_t)width * height * 4, 0);
    h->pointer = h->pixels.data();
    *textureSurface = h->pointer;
    return h;
}

LN_EXPORT int CSharp_LansaNix_ViewContextFactory_DestroySharedTexture(Factory *f, SolrovioHandle *h) {
    if (!h) { ln_raise_argument_null("SolrovioHandle is null", "handle"); return 0; }
    bool had = !h->pixels.empty();
    std::vector<unsigned char>().swap(h->pixels);
    h->pointer = nullptr;
    return had;
}

LN_EXPORT int CSharp_LansaNix_ViewContextFactory_CopySharedSurface(Factory *f, SolrovioHandle *from, void *to) {
    if (!from) { ln_raise_argument_null("SolrovioHandle is null", "from"); return 0; }
    if (!to || from->pixels.empty()) return 0;
    memcpy(to, from->pixels.data(), from->pixels.size());
    return 1;
}

/* ---- view contexts ---- */

static void create_view(Context *c, ViewInfo *info, const char *path, Listener *listener) {
    LN_LOCK;
    if (!info) { ln_raise_argument_null("ViewInfo is null", "info"); return; }
    if (!c->initialized) { ln_raise_application("The view context is uninitialized"); return; }
    View *v = new View();
    v->id = next_view_id++;
    v->context = c;
    v->listener = listener;
    v->info = *info;
    v->requested = ln_str(path);
    v->requestedW = ln_utf8_to_u16(v->requested);
    v->loadGeneration = 1;
    v->binder.view = v;
    c->views.push_back(v);
    views_by_id[v->id] = v;
}

/* The script to execute is page script, which this stand-in does not run. */
LN_EXPORT void CSharp_LansaNix_ViewContext_CreateView__SWIG_0(Context *c, ViewInfo *info, const char *path, Listener *listener) { create_view(c, info, path, listener); }
LN_EXPORT void CSharp_LansaNix_ViewContext_CreateView__SWIG_1(Context *c, ViewInfo *info, const char *path, Listener *listener, const char *script) { create_view(c, info, path, listener); }

typedef void (*VoidSlot)(void);
typedef void (*PointerSlot)(void *);
typedef void (*PathSlot)(const char *);
typedef void (*FrameSlot)(int frameId, const char *path, int isMainFrame);
typedef void (*FinishSlot)(int frameId, const char *path, int isMainFrame, int status, const void *headers);
typedef void (*FailSlot)(int frameId, const char *path, int isMainFrame, const char *error);

template <typename F> static F slot(View *v, int i) {
    return (!v->destroyed && v->listener) ? (F)v->listener->slots[i] : nullptr;
}

static const char *const page_headers[] = {"Content-Type", "text/html; charset=utf-8", nullptr, nullptr};

/* One page load, in the order a page is loaded: the previous page's bindings and record of events
 * are released, then start, navigation, ready for bindings (listener and binder), finish, stop. Any
 * URL loads as an empty page; an empty path fails. A Load or Destroy made from a callback ends this
 * one. */
static void load(View *v) {
    unsigned int generation = v->loadedGeneration = v->loadGeneration;
    auto superseded = [&] { return v->destroyed || v->loadGeneration != generation; };
    std::string path = v->requested, previous = v->current;
    if (v->pageReady) {
        v->pageReady = false;
        v->registrations.clear();
        v->events.clear();
        if (FrameSlot f = slot<FrameSlot>(v, 8)) f(0, previous.c_str(), 1);
        if (!v->destroyed && v->binder.released) v->binder.released(v->binder.releasedId, 0, 1);
        if (superseded()) return;
    }
    if (path.empty()) {
        v->failedW = ln_utf8_to_u16(path);
        v->failedSet = true;
        if (FailSlot f = slot<FailSlot>(v, 5)) f(0, path.c_str(), 1, "empty path");
        return;
    }
    if (VoidSlot f = slot<VoidSlot>(v, 9)) f();
    if (superseded()) return;
    v->current = path;
    v->currentW = ln_utf8_to_u16(path);
    if (PathSlot f = slot<PathSlot>(v, 11)) f(path.c_str());
    if (superseded()) return;
    v->pageReady = true;
    if (FrameSlot f = slot<FrameSlot>(v, 7)) f(0, path.c_str(), 1);
    if (!v->destroyed && v->binder.ready) v->binder.ready(v->binder.readyId, 0, 1);
    if (superseded()) return;
    v->loadedW = v->currentW;
    if (FinishSlot f = slot<FinishSlot>(v, 4)) f(0, path.c_str(), 1, 200, page_headers);
    if (superseded()) return;
    if (VoidSlot f = slot<VoidSlot>(v, 10)) f();
}

/* The per-frame pump: the only place where creation and loading reach the listeners. */
LN_EXPORT void CSharp_LansaNix_ViewContext_Update(Context *c) {
    LN_LOCK;
    std::vector<unsigned int> ids;
    for (View *v : c->views) ids.push_back(v->id);
    for (unsigned int id : ids) {
        View *v = ln_find_view(id);
        if (!v || v->context != c) continue;
        if (!v->announced) {
            v->announced = true;
            if (PointerSlot f = slot<PointerSlot>(v, 2)) f(v);
        }
        for (int i = 0; i < 8 && !v->destroyed && v->loadedGeneration != v->loadGeneration; i++) load(v);
        if (!v->destroyed && (v->frameRequested || !v->info.IsOnDemand)) {
            v->frameReady = true;
            v->frameRequested = false;
        }
    }
}

LN_EXPORT void CSharp_LansaNix_ViewContext_FetchSurfaces(Context *c) {
    LN_LOCK;
    for (View *v : c->views)
        if (v->frameReady) { v->frameReady = false; v->surfaceFetched = true; }
}

LN_EXPORT int CSharp_LansaNix_ViewContext_Uninitialize(Context *c) {
    LN_LOCK;
    return uninitialize(c);
}

LN_EXPORT void CSharp_LansaNix_delete_ViewContext(Context *c) {
    LN_LOCK;
    uninitialize(c);
    if (c->factory) {
        auto &list = c->factory->contexts;
        for (size_t i = 0; i < list.size(); i++)
            if (list[i] == c) { list.erase(list.begin() + i); break; }
    }
    delete c;
}

LN_EXPORT unsigned int CSharp_LansaNix_ViewContext_GetContextId(Context *c) { return c->id; }

/* Cookies are not kept by this stand-in, so there is nothing to save. */
LN_EXPORT void CSharp_LansaNix_ViewContext_SaveCookies(Context *c) {}

static std::string whitelist_entry(const char *source, const char *protocol, const char *domain, int subdomains) {
    return ln_str(source) + "|" + ln_str(protocol) + "|" + ln_str(domain) + "|" + (subdomains ? "1" : "0");
}

LN_EXPORT void CSharp_LansaNix_ViewContext_AddCrossOriginWhitelistEntry(Context *c, const char *source, const char *protocol, const char *domain, int subdomains) {
    LN_LOCK;
    c->whitelist.push_back(whitelist_entry(source, protocol, domain, subdomains));
}

LN_EXPORT void CSharp_LansaNix_ViewContext_RemoveCrossOriginWhitelistEntry(Context *c, const char *source, const char *protocol, const char *domain, int subdomains) {
    LN_LOCK;
    std::string entry = whitelist_entry(source, protocol, domain, subdomains);
    for (size_t i = 0; i < c->whitelist.size(); i++)
        if (c->whitelist[i] == entry) { c->whitelist.erase(c->whitelist.begin() + i); break; }
}

LN_EXPORT void CSharp_LansaNix_ViewContext_ClearCrossOriginWhitelist(Context *c) {
    LN_LOCK;
    c->whitelist.clear();
}
