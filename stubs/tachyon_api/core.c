/* Stand-in for the native online-services library "tachyon_api": start/stop, the settings file,
 * call handles, the process-local event queue and callback delivery, the log callback and the
 * per-process options (cache path, compatibility version, log level, e-mail UI). Results and
 * notifications reach the managed Callback/CallResult blocks only inside RunCallbacks, on the
 * caller's thread. */
#define _GNU_SOURCE
#include "stub.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <arpa/inet.h>

local_t L;

typedef struct event_node {
    struct event_node *next;
    uint64_t call;
    uint32_t id, size, attachment;
    uint8_t data[];
} event_node;

static event_node *qHead, *qTail;
static uint32_t callCounter;

/* one RegisterCallback block per id; RegisterCallResult blocks per call */
static struct { uint32_t id; tachyon_cb *cb; } callbacks[64];
static int ncallbacks;
static struct { uint64_t call; tachyon_cb *cb; } *results;
static int nresults, capresults;

int64_t now_s(void)
{
    return (int64_t)time(NULL);
}

void copy_str(char *dst, size_t cap, const char *src)
{
    snprintf(dst, cap, "%s", src ? src : "");
}

uint16_t pack_str(uint8_t *strings, size_t cap, uint16_t *used, const char *s)
{
    size_t len;
    uint16_t at;
    if (*used == 0) {
        strings[0] = 0;     /* offset 0 is always "" */
        *used = 1;
    }
    if (!s || !*s)
        return 0;
    len = strlen(s);
    if (*used + len + 1 > cap)
        return 0;
    at = *used;
    memcpy(strings + at, s, len + 1);
    *used = (uint16_t)(at + len + 1);
    return at;
}

uint64_t new_call(void)
{
    if (++callCounter == 0)
        callCounter = 1;
    return ((uint64_t)(uint32_t)getpid() << 32) | callCounter;
}

void queue_local(uint64_t call, uint32_t type, void *data, uint32_t size, uint32_t attachment)
{
    cb_header *h = (cb_header *)data;
    event_node *e = malloc(sizeof(event_node) + size);
    h->size = size;
    h->type = type;
    h->call = call;
    h->attachmentHandle = attachment;
    e->next = NULL;
    e->call = call;
    e->id = type;
    e->size = size;
    e->attachment = attachment;
    memcpy(e->data, data, size);
    if (qTail)
        qTail->next = e;
    else
        qHead = e;
    qTail = e;
    if (type != CB_LogMessage) {
        char text[96];
        snprintf(text, sizeof text, "callback %u (call %llx): result %d", type, (unsigned long long)call, h->result);
        log_msg(h->result != T_OK ? LOG_Warning : LOG_Debug, text);
    }
}

/* a LogMessage callback when the level set by SetLogCallbackLevel lets it through */
void log_msg(int32_t level, const char *text)
{
    LogMessage_t m;
    uint16_t used = 0;
    if (level > L.logLevel)
        return;
    memset(&m, 0, sizeof m);
    m.h.result = T_OK;
    m.level = level;
    m.message = pack_str(m.strings, sizeof m.strings, &used, text);
    queue_local(0, CB_LogMessage, &m, sizeof m, 0);
}

static void trim(char *s)
{
    size_t n = strlen(s);
    while (n && (s[n - 1] == '\n' || s[n - 1] == '\r' || s[n - 1] == ' ' || s[n - 1] == '\t'))
        s[--n] = 0;
}

/* Settings (all optional), one key=value a line: StateDir (folder of the shared state file; else
 * $TACHYON_STUB_DIR, else the temp folder), ServerAddress and ServerPort (what RegisterServer tells
 * a dedicated server; default this machine, 127.0.0.1:25001), Alert=title|body (repeatable). */
static void read_settings(const char *cfgFile, char *stateDir, size_t cap)
{
    char line[512];
    FILE *f = cfgFile ? fopen(cfgFile, "r") : NULL;
    const char *env = getenv("TACHYON_STUB_DIR");
    const char *tmp = getenv("TMPDIR");
    char address[64] = "127.0.0.1";

    copy_str(stateDir, cap, env && *env ? env : (tmp && *tmp ? tmp : "/tmp"));
    L.serverPort = 25001;
    L.nalerts = 0;
    while (f && fgets(line, sizeof line, f)) {
        char *eq = strchr(line, '=');
        trim(line);
        if (!eq || line[0] == '#')
            continue;
        *eq = 0;
        if (!strcmp(line, "StateDir"))
            copy_str(stateDir, cap, eq + 1);
        else if (!strcmp(line, "ServerAddress"))
            copy_str(address, sizeof address, eq + 1);
        else if (!strcmp(line, "ServerPort"))
            L.serverPort = atoi(eq + 1);
        else if (!strcmp(line, "Alert") && L.nalerts < 8)
            copy_str(L.alerts[L.nalerts++], sizeof L.alerts[0], eq + 1);
    }
    if (f)
        fclose(f);
    inet_pton(AF_INET, address, &L.serverIp);   /* network order = octets in memory order */
}

TACHYON_EXPORT int32_t Initialize(uint32_t productId, const char *company, const char *game, const char *version, const char *cfgFile)
{
    int r;
    (void)productId; (void)company; (void)game; (void)version;
    if (L.initialized)
        return T_OK;
    read_settings(cfgFile, L.stateDir, sizeof L.stateDir);
    r = world_attach(L.stateDir);
    if (r != T_OK)
        return r;
    L.initialized = 1;
    return T_OK;
}

static void free_queue(event_node *e)
{
    while (e) {
        event_node *next = e->next;
        if (e->attachment)
            attach_release(e->attachment);
        free(e);
        e = next;
    }
}

TACHYON_EXPORT void Shutdown(void)
{
    if (!L.initialized)
        return;
    world_lock();
    mm_drop_proc(L.me);
    memset(&L.w->procs[L.me], 0, sizeof(proc_t));
    world_unlock();
    world_detach();
    free_queue(qHead);
    qHead = qTail = NULL;
    L.initialized = 0;
    L.nfilters = 0;
    L.nmatchData = 0;
    memset(&L.report, 0, sizeof L.report);
}

TACHYON_EXPORT void RegisterCallback(tachyon_cb *cb, uint32_t id)
{
    int i;
    for (i = 0; i < ncallbacks; i++)
        if (callbacks[i].id == id)
            break;
    if (i == ncallbacks) {
        if (ncallbacks == 64)
            return;
        ncallbacks++;
    }
    callbacks[i].id = id;
    callbacks[i].cb = cb;
}

TACHYON_EXPORT void UnregisterCallback(uint32_t id)
{
    int i;
    for (i = 0; i < ncallbacks; i++)
        if (callbacks[i].id == id) {
            callbacks[i] = callbacks[--ncallbacks];
            return;
        }
}

TACHYON_EXPORT void RegisterCallResult(tachyon_cb *cb, uint64_t call)
{
    if (nresults == capresults) {
        capresults = capresults ? capresults * 2 : 16;
        results = realloc(results, capresults * sizeof *results);
    }
    results[nresults].call = call;
    results[nresults].cb = cb;
    nresults++;
}

TACHYON_EXPORT void UnregisterCallResult(tachyon_cb *cb, uint64_t call)
{
    int i;
    for (i = 0; i < nresults; i++)
        if (results[i].call == call && results[i].cb == cb) {
            results[i] = results[--nresults];
            return;
        }
}

static void dispatch(event_node *e)
{
    int i;
    if (e->call) {
        for (i = 0; i < nresults; i++)
            if (results[i].call == e->call) {
                tachyon_cb *cb = results[i].cb;
                results[i] = results[--nresults];   /* one-shot: removed before it runs */
                cb->run(cb, e->data, 0, e->call);
                return;
            }
        return;
    }
    for (i = 0; i < ncallbacks; i++)
        if (callbacks[i].id == e->id) {
            callbacks[i].cb->run(callbacks[i].cb, e->data, 0, 0);
            return;
        }
}

TACHYON_EXPORT void RunCallbacks(void)
{
    event_node *e, *next;
    proc_t *me;
    if (!L.initialized)
        return;
    world_lock();
    mm_tick();
    me = &L.w->procs[L.me];
    while (me->outHead != me->outTail) {
        event_t *ev = &me->outbox[me->outHead % OUTBOX_SLOTS];
        queue_local(0, ((cb_header *)ev->data)->type, ev->data, ev->size, 0);
        me->outHead++;
    }
    world_unlock();

    /* events queued while these run wait for the next RunCallbacks */
    e = qHead;
    qHead = qTail = NULL;
    for (; e; e = next) {
        next = e->next;
        dispatch(e);
        if (e->attachment)
            attach_release(e->attachment);
        free(e);
    }
}

/* where DownloadStorage puts the files it fetches (may be set before Initialize) */
TACHYON_EXPORT int32_t SetCachePath(const char *path)
{
    if (!path || !*path)
        return T_InvalidParameter;
    copy_str(L.cachePath, sizeof L.cachePath, path);
    return T_OK;
}

TACHYON_EXPORT int32_t SetLogCallbackLevel(int32_t level)
{
    if (level < LOG_None || level > LOG_Debug)
        return T_InvalidParameter;
    L.logLevel = level;
    return T_OK;
}

/* the profile reports it (ProfileResponse_t.isEmailUISuppressed) */
TACHYON_EXPORT void SuppressEmailUI(void)
{
    L.emailUISuppressed = 1;
}

/* the version this client plays with: its later match requests pair only with equal versions */
TACHYON_EXPORT uint64_t SetCompatibilityVersion(const char *version)
{
    ResultResponse_t r;
    uint64_t call;
    if (!L.initialized)
        return 0;
    memset(&r, 0, sizeof r);
    call = new_call();
    r.h.result = version && *version && strlen(version) < sizeof L.compat ? T_OK : T_InvalidParameter;
    if (r.h.result == T_OK)
        copy_str(L.compat, sizeof L.compat, version);
    queue_local(call, CB_CompatibilityVersion, &r, sizeof r, 0);
    return call;
}
