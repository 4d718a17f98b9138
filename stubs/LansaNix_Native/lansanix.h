/* Stand-in for the native HTML-UI renderer library "LansaNix_Native" (libLansaNix_Native.so) that
 * part 001 binds through LansaNix_NativePINVOKE: the shared declarations of its objects (factory,
 * view contexts, views, listeners, binders, plain settings records) and helpers.
 * It renders nothing and runs no page script: any page URL "loads" as an empty page, and the
 * listener callbacks of creation and loading fire from ViewContext_Update on the caller's thread. */
#pragma once
#include <cstdint>
#include <map>
#include <mutex>
#include <string>
#include <vector>

#define LN_EXPORT extern "C" __attribute__((visibility("default")))

/* The lock every entry point that touches contexts, views or bindings holds; recursive, because
 * callbacks into C# made under it may call back in. */
std::recursive_mutex &ln_lock();
#define LN_LOCK std::lock_guard<std::recursive_mutex> ln_guard(ln_lock())

/* Raising a managed exception: the wrapper throws it after the entry point returns. */
void ln_raise_application(const char *message);
void ln_raise_argument_null(const char *message, const char *param);

/* Strings: returned char* are malloc'd copies (the runtime frees them); UTF-16 text is char16_t. */
char *ln_strdup(const std::string &s);
std::string ln_str(const char *s);
std::u16string ln_u16(const char16_t *s);
std::u16string ln_utf8_to_u16(const std::string &s);

/* int enums as 001 defines them */
enum { LN_VIEW_STANDARD = 0, LN_VIEW_BROWSER = 1 };
enum { LN_SUCCESS = 0, LN_PENDING = 1, LN_FAILURE = 2 };

struct ViewInfo {
    int Width = 0, Height = 0, TargetFrameRate = 60;
    float ClickThroughAlphaThreshold = 0.0f;
    int UsesSharedMemory = 0, SupportClickThrough = 0, IsTransparent = 0, IsOnDemand = 0;
    int ControlTimeOnDemand = 0, ForceSoftwareRendering = 0;
};

/* ViewListener, BrowserViewListenerBase and BrowserViewListener: director slots (C# delegates);
 * a NULL slot means the native default. */
struct Listener {
    int kind;                 /* LN_VIEW_STANDARD or LN_VIEW_BROWSER */
    void *slots[32] = {};
    explicit Listener(int k) : kind(k) {}
};
int ln_listener_type(Listener *l);
void ln_listener_gone(Listener *l);

struct View;
typedef void (*ManagedCallback)(int id, void *arguments);
typedef void (*BindingsCallback)(unsigned int binderId, int frameId, int isMainFrame);

/* The DotNetBinder of a view: the bindings-ready/released callbacks and the last call result. */
struct Binder {
    View *view = nullptr;
    BindingsCallback ready = nullptr, released = nullptr;
    unsigned int readyId = 0, releasedId = 0;
    std::string lastResult;
};

/* A name the page can call (BindCall) or an event the page can trigger (RegisterForEvent). */
struct Registration {
    uintptr_t handle;
    bool isCall;
    std::string name;
    ManagedCallback callback;
    int id;
};

/* The arguments of one call from the page: a JSON array, valid during the call only. */
struct CallArguments {
    std::string json;
};

struct Image {
    int width = 0, height = 0;
    std::vector<unsigned char> pixels;
};

/* SolrovioHandle: a surface or shared-texture handle; a shared texture owns its pixel buffer. */
struct SolrovioHandle {
    int HandleValue = 0;
    std::string SharedMemoryName;
    void *pointer = nullptr;
    std::vector<unsigned char> pixels;
};

struct Context;

struct View {
    unsigned int id;
    Context *context;
    Listener *listener;
    ViewInfo info;
    bool destroyed = false, announced = false;
    /* loading: Load sets the requested path and a new generation; Update loads it */
    std::string requested, current;
    unsigned int loadGeneration = 0, loadedGeneration = 0;
    bool pageReady = false;
    std::u16string currentW, requestedW, loadedW, failedW;
    bool failedSet = false;
    /* bindings and the page's received events (name -> JSON payload of the last one) */
    Binder binder;
    std::vector<Registration> registrations;
    std::map<std::string, std::string> events;
    int scriptErrorType = -1;
    std::string scriptError;
    /* input, frames and the rest of the view's state */
    bool focused = false, mouseOnView = false, queryIssued = false, queryResult = false;
    bool frameRequested = false, frameReady = false, surfaceFetched = false;
    bool imeActive = false, interceptRequests = false;
    std::string composition;
    double zoom = 1.0, volume = 1.0;
    int cameraWidth = 0, cameraHeight = 0;
    std::map<std::string, Image> images;
    std::vector<std::string> downloads;
};

struct Factory;

struct Context {
    unsigned int id;
    Factory *factory;
    bool initialized = true;
    std::vector<View *> views;
    std::vector<std::string> whitelist;
};

struct Factory {
    bool destroyed = false;
    std::vector<Context *> contexts;
};

/* every live view by id (test hooks address views by View.GetId) */
View *ln_find_view(unsigned int id);
void ln_destroy_view(View *v);
