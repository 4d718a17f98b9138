/* Stand-in for the native HTML-UI renderer library "LansaNix_Native": the view listeners
 * (ViewListener, BrowserViewListenerBase, BrowserViewListener) and the file handler, native objects
 * whose virtual methods are C# delegates ("directors"). A NULL slot is a method C# leaves to the
 * native default. Slot order: see the *_director_connect callers in 001. */
#include "lansanix.h"

typedef int (*TypeSlot)(void);

static void connect(Listener *l, void *const *slots, int count) {
    LN_LOCK;
    for (int i = 0; i < count; i++) l->slots[i] = slots[i];
}

static void remove_listener(Listener *l) {
    LN_LOCK;
    ln_listener_gone(l);
    delete l;
}

/* The listener's view type: C#'s override (slot 1) or the native default of its kind. */
int ln_listener_type(Listener *l) {
    return l->slots[1] ? ((TypeSlot)l->slots[1])() : l->kind;
}

/* Native defaults of the surface slots: this stand-in draws into no surface of its own. */
static void destroy_surface(void *surface) {
    if (!surface) ln_raise_argument_null("SolrovioHandle is null", "surface");
}

LN_EXPORT void *CSharp_LansaNix_ViewListener_SWIGUpcast(void *l) { return l; }
LN_EXPORT void *CSharp_LansaNix_BrowserViewListenerBase_SWIGUpcast(void *l) { return l; }
LN_EXPORT void *CSharp_LansaNix_BrowserViewListener_SWIGUpcast(void *l) { return l; }

LN_EXPORT void *CSharp_LansaNix_new_ViewListener(void) { return new Listener(LN_VIEW_STANDARD); }
LN_EXPORT void *CSharp_LansaNix_new_BrowserViewListenerBase(void) { return new Listener(LN_VIEW_BROWSER); }
LN_EXPORT void *CSharp_LansaNix_new_BrowserViewListener(void) { return new Listener(LN_VIEW_BROWSER); }
LN_EXPORT void CSharp_LansaNix_delete_ViewListenerBase(Listener *l) { remove_listener(l); }
LN_EXPORT void CSharp_LansaNix_delete_ViewListener(Listener *l) { remove_listener(l); }
LN_EXPORT void CSharp_LansaNix_delete_BrowserViewListenerBase(Listener *l) { remove_listener(l); }
LN_EXPORT void CSharp_LansaNix_delete_BrowserViewListener(Listener *l) { remove_listener(l); }

LN_EXPORT void CSharp_LansaNix_ViewListener_director_connect(Listener *l,
    void *c0, void *c1, void *c2, void *c3, void *c4, void *c5, void *c6, void *c7,
    void *c8, void *c9, void *c10, void *c11, void *c12, void *c13, void *c14, void *c15,
    void *c16, void *c17, void *c18, void *c19, void *c20, void *c21, void *c22, void *c23,
    void *c24, void *c25, void *c26, void *c27, void *c28, void *c29, void *c30) {
    void *slots[] = {c0, c1, c2, c3, c4, c5, c6, c7, c8, c9, c10, c11, c12, c13, c14, c15,
        c16, c17, c18, c19, c20, c21, c22, c23, c24, c25, c26, c27, c28, c29, c30};
    connect(l, slots, 31);
}

LN_EXPORT void CSharp_LansaNix_BrowserViewListenerBase_director_connect(Listener *l,
    void *c0, void *c1, void *c2, void *c3, void *c4, void *c5, void *c6, void *c7,
    void *c8, void *c9, void *c10, void *c11, void *c12, void *c13, void *c14, void *c15,
    void *c16, void *c17, void *c18, void *c19, void *c20, void *c21, void *c22, void *c23,
    void *c24, void *c25, void *c26, void *c27, void *c28, void *c29, void *c30, void *c31) {
    void *slots[] = {c0, c1, c2, c3, c4, c5, c6, c7, c8, c9, c10, c11, c12, c13, c14, c15,
        c16, c17, c18, c19, c20, c21, c22, c23, c24, c25, c26, c27, c28, c29, c30, c31};
    connect(l, slots, 32);
}

LN_EXPORT void CSharp_LansaNix_BrowserViewListener_director_connect(Listener *l,
    void *c0, void *c1, void *c2, void *c3, void *c4, void *c5, void *c6, void *c7,
    void *c8, void *c9, void *c10, void *c11, void *c12, void *c13, void *c14, void *c15,
    void *c16, void *c17, void *c18, void *c19, void *c20, void *c21, void *c22, void *c23,
    void *c24, void *c25, void *c26, void *c27, void *c28, void *c29, void *c30, void *c31) {
    void *slots[] = {c0, c1, c2, c3, c4, c5, c6, c7, c8, c9, c10, c11, c12, c13, c14, c15,
        c16, c17, c18, c19, c20, c21, c22, c23, c24, c25, c26, c27, c28, c29, c30, c31};
    connect(l, slots, 32);
}

LN_EXPORT int CSharp_LansaNix_ViewListener_GetViewListenerType(Listener *l) { return ln_listener_type(l); }
LN_EXPORT int CSharp_LansaNix_ViewListener_GetViewListenerTypeSwigExplicitViewListener(Listener *l) { return l->kind; }
LN_EXPORT int CSharp_LansaNix_BrowserViewListener_GetViewListenerType(Listener *l) { return ln_listener_type(l); }
LN_EXPORT int CSharp_LansaNix_BrowserViewListener_GetViewListenerTypeSwigExplicitBrowserViewListener(Listener *l) { return l->kind; }

LN_EXPORT void CSharp_LansaNix_ViewListener_CreateSurface(Listener *l, int sharedMemory, unsigned int width, unsigned int height, void *response) {}
LN_EXPORT void CSharp_LansaNix_BrowserViewListener_CreateSurface(Listener *l, int sharedMemory, unsigned int width, unsigned int height, void *response) {}
LN_EXPORT void CSharp_LansaNix_ViewListener_DestroySurface(Listener *l, void *surface, int sharedMemory) { destroy_surface(surface); }
LN_EXPORT void CSharp_LansaNix_BrowserViewListener_DestroySurface(Listener *l, void *surface, int sharedMemory) { destroy_surface(surface); }
LN_EXPORT void CSharp_LansaNix_ViewListener_CreateSurfaceSwigExplicitViewListener(Listener *l, int sharedMemory, unsigned int width, unsigned int height, void *response) {}
LN_EXPORT void CSharp_LansaNix_BrowserViewListener_CreateSurfaceSwigExplicitBrowserViewListener(Listener *l, int sharedMemory, unsigned int width, unsigned int height, void *response) {}
LN_EXPORT void CSharp_LansaNix_ViewListener_DestroySurfaceSwigExplicitViewListener(Listener *l, void *surface, int sharedMemory) { destroy_surface(surface); }
LN_EXPORT void CSharp_LansaNix_BrowserViewListener_DestroySurfaceSwigExplicitBrowserViewListener(Listener *l, void *surface, int sharedMemory) { destroy_surface(surface); }

/* The file handler: ReadFile/WriteFile slots. Pages of this stand-in are not read from files. */
struct FileHandler {
    void *slots[2] = {};
};

LN_EXPORT void *CSharp_LansaNix_new_FileHandler(void) { return new FileHandler(); }
LN_EXPORT void CSharp_LansaNix_delete_FileHandler(FileHandler *h) { delete h; }

LN_EXPORT void CSharp_LansaNix_FileHandler_director_connect(FileHandler *h, void *c0, void *c1) {
    h->slots[0] = c0;
    h->slots[1] = c1;
}
