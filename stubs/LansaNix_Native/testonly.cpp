/* Stand-in for the native HTML-UI renderer library "LansaNix_Native": its TEST-ONLY entry points.
 * The program never calls them; tests call them through their own DllImport. They hand a test a
 * factory behind the licence check, play the page's part (calling what C# bound) and read back
 * the events C# triggered on a page. Views are addressed by View.GetId(). */
#include "lansanix.h"

typedef void (*CallbackSlot)(const char *eventName, void *arguments);

/* A view-context factory for a test: tests begin behind the licence check, which refuses every key. */
LN_EXPORT void *LansaNixStub_CreateFactoryForTests(void) { return new Factory(); }

/* The loaded page calls `name` with `jsonArgs` (a JSON array; NULL for no arguments): the latest
 * BindCall under that name, or else every handler registered for that event. Nothing bound under
 * the name: the view's listener gets OnCallback. Returns the number of handlers run; 0 when none
 * ran or no page is loaded; -1 when a C# handler failed (it reports that by View_SetScriptError). */
LN_EXPORT int LansaNixStub_CallBound(unsigned int viewId, const char *name, const char *jsonArgs) {
    LN_LOCK;
    View *v = ln_find_view(viewId);
    if (!v || !v->pageReady) return 0;
    std::string called = ln_str(name);
    std::vector<Registration> targets;
    for (auto it = v->registrations.rbegin(); it != v->registrations.rend(); ++it)
        if (it->isCall && it->name == called) { targets.push_back(*it); break; }
    if (targets.empty())
        for (const Registration &r : v->registrations)
            if (!r.isCall && r.name == called) targets.push_back(r);
    CallArguments arguments{ln_str(jsonArgs)};
    void *passed = jsonArgs ? &arguments : nullptr;
    v->scriptErrorType = -1;
    if (targets.empty()) {
        if (v->listener && v->listener->slots[15]) ((CallbackSlot)v->listener->slots[15])(called.c_str(), passed);
        return 0;
    }
    int ran = 0;
    for (const Registration &r : targets) {
        if (v->destroyed) break;
        r.callback(r.id, passed);
        ran++;
    }
    return v->scriptErrorType >= 0 ? -1 : ran;
}

/* The JSON payload of the last event `name` that C# triggered on the view's page (a malloc'd
 * copy), or NULL if there was none. */
LN_EXPORT char *LansaNixStub_LastEvent(unsigned int viewId, const char *name) {
    LN_LOCK;
    View *v = ln_find_view(viewId);
    if (!v) return nullptr;
    auto it = v->events.find(ln_str(name));
    return it == v->events.end() ? nullptr : ln_strdup(it->second);
}
