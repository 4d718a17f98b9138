/* Stand-in for the native HTML-UI renderer library "LansaNix_Native": the binding between a view's
 * page and C#. The names C# binds (BindCall) and the events it registers for (RegisterForEvent)
 * belong to the page that is loaded: they are released when the view loads the next page. Events
 * C# triggers on the page are recorded per view with their JSON payload. */
#include "lansanix.h"

static uintptr_t next_handle = 1;

static void *add_registration(View *v, const char *name, ManagedCallback callback, int id, bool isCall) {
    LN_LOCK;
    Registration r{next_handle++, isCall, ln_str(name), callback, id};
    v->registrations.push_back(r);
    return (void *)r.handle;
}

static void remove_registration(View *v, void *handle) {
    LN_LOCK;
    for (size_t i = 0; i < v->registrations.size(); i++)
        if (v->registrations[i].handle == (uintptr_t)handle) { v->registrations.erase(v->registrations.begin() + i); return; }
}

LN_EXPORT void *CSharp_LansaNix_View_BindCallImpl(View *v, const char *name, ManagedCallback callback, int id) { return add_registration(v, name, callback, id, true); }
LN_EXPORT void *CSharp_LansaNix_View_RegisterForEventImpl(View *v, const char *name, ManagedCallback callback, int id) { return add_registration(v, name, callback, id, false); }
LN_EXPORT void CSharp_LansaNix_View_UnbindCall(View *v, void *handle) { remove_registration(v, handle); }
LN_EXPORT void CSharp_LansaNix_View_UnregisterFromEvent(View *v, void *handle) { remove_registration(v, handle); }
LN_EXPORT void CSharp_LansaNix_View_UnbindObject(View *v, void *handle) { remove_registration(v, handle); }

LN_EXPORT void *CSharp_LansaNix_View_GetBinder(View *v) { return &v->binder; }

/* The binder is part of its view and goes with it. */
LN_EXPORT void CSharp_LansaNix_delete_DotNetBinder(Binder *b) {}

LN_EXPORT void CSharp_LansaNix_DotNetBinder_SetBindingsReadyCallback(Binder *b, BindingsCallback callback, unsigned int binderId) {
    LN_LOCK;
    b->ready = callback;
    b->readyId = binderId;
}

LN_EXPORT void CSharp_LansaNix_DotNetBinder_SetBindingsReleasedCallback(Binder *b, BindingsCallback callback, unsigned int binderId) {
    LN_LOCK;
    b->released = callback;
    b->releasedId = binderId;
}

/* C# -> page: an event with its arguments, a JSON array of `arguments` items (size bytes). */
LN_EXPORT void CSharp_LansaNix_DotNetBinder_RawEvent(Binder *b, const char *name, unsigned int arguments, unsigned int size, const unsigned char *data) {
    LN_LOCK;
    b->view->events[ln_str(name)] = data ? std::string((const char *)data, size) : "[]";
}

LN_EXPORT void CSharp_LansaNix_View_TriggerEvent(View *v, const char *name) {
    LN_LOCK;
    v->events[ln_str(name)] = "[]";
}

/* The result of the page's current call, as JSON, given by C# during the call. */
LN_EXPORT void CSharp_LansaNix_DotNetBinder_RawResult(Binder *b, unsigned int size, const unsigned char *data) {
    LN_LOCK;
    b->lastResult = data ? std::string((const char *)data, size) : "";
}

/* A C# handler of the page's current call failed. */
LN_EXPORT void CSharp_LansaNix_View_SetScriptError(View *v, int type, const char *message) {
    LN_LOCK;
    v->scriptErrorType = type;
    v->scriptError = ln_str(message);
}

LN_EXPORT char *CSharp_LansaNix_CallbackArguments_GetJSON(CallArguments *a) { return ln_strdup(a->json); }
