/* Stand-in for the account part of "tachyon_api": sign-in with a Steam encrypted app ticket, the
 * signed-in persona and profile, and service alerts. The ticket format is the one the Steam
 * stand-in issues to an owning account (see /work/notes/ticket-format.txt):
 * "STUB-EAT1 <appid> <steamid> <hex data or ->". */
#define _GNU_SOURCE
#include "stub.h"
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static int digits(const char **p)
{
    const char *s = *p;
    while (isdigit((unsigned char)**p))
        (*p)++;
    return *p > s;
}

/* 1 when the ticket has the stand-in Steam's shape and was issued to steamId */
static int ticket_valid(uint64_t steamId, const uint8_t *ticket, uint32_t size)
{
    char buf[2049];
    const char *p = buf, *idStart, *data;
    size_t n;
    if (size > 2048 || memchr(ticket, 0, size))
        return 0;
    memcpy(buf, ticket, size);
    buf[size] = 0;
    if (strncmp(p, "STUB-EAT1 ", 10))
        return 0;
    p += 10;
    if (!digits(&p) || *p++ != ' ')
        return 0;
    idStart = p;
    if (!digits(&p) || *p++ != ' ' || strtoull(idStart, NULL, 10) != steamId)
        return 0;
    data = p;
    if (!strcmp(data, "-"))
        return 1;
    n = strlen(data);
    if (n == 0 || n % 2)
        return 0;
    for (; *p; p++)
        if (!isdigit((unsigned char)*p) && (*p < 'a' || *p > 'f'))
            return 0;
    return 1;
}

/* the persona of a Steam account: created on its first sign-in, a fixed function of the id */
static int persona_for(uint64_t steamId)
{
    int i, free = -1;
    persona_t *ps = L.w->personas;
    for (i = 0; i < MAX_PERSONAS; i++) {
        if (ps[i].steamId == steamId)
            return i;
        if (ps[i].steamId == 0 && free < 0)
            free = i;
    }
    if (free < 0)
        return -1;
    ps[free].steamId = steamId;
    memcpy(ps[free].guid, "TSTB", 4);
    memcpy(ps[free].guid + 4, &steamId, 8);
    memset(ps[free].guid + 12, 0, 4);
    snprintf(ps[free].name, sizeof ps[free].name, "Player-%llu", (unsigned long long)steamId);
    return free;
}

TACHYON_EXPORT uint64_t SteamAuthenticate(uint64_t steamId, const uint8_t *ticket, uint32_t size)
{
    AuthenticationResponse_t r;
    uint16_t used = 0;
    uint64_t call;
    int persona = -1;
    if (!L.initialized || !ticket || size == 0)
        return 0;
    memset(&r, 0, sizeof r);
    call = new_call();
    r.steamId = steamId;
    r.h.result = T_AuthenticationFailed;
    if (steamId != 0 && ticket_valid(steamId, ticket, size)) {
        world_lock();
        persona = persona_for(steamId);
        if (persona >= 0) {
            persona_t *p = &L.w->personas[persona];
            L.w->procs[L.me].persona = persona;
            memcpy(r.personaId, p->guid, 16);
            r.name = pack_str(r.strings, sizeof r.strings, &used, p->name);
            r.h.result = T_OK;
        } else {
            r.h.result = T_OutOfMemory;
        }
        world_unlock();
    }
    queue_local(call, CB_AuthenticationResponse, &r, sizeof r, 0);
    return call;
}

TACHYON_EXPORT uint64_t GetMyProfile(void)
{
    ProfileResponse_t r;
    uint16_t used = 0;
    uint64_t call;
    int persona;
    if (!L.initialized)
        return 0;
    memset(&r, 0, sizeof r);
    call = new_call();
    world_lock();
    persona = L.w->procs[L.me].persona;
    if (persona < 0) {
        r.h.result = T_NotLoggedIn;
    } else {
        memcpy(r.personaId, L.w->personas[persona].guid, 16);
        r.name = pack_str(r.strings, sizeof r.strings, &used, L.w->personas[persona].name);
        r.h.result = T_OK;
    }
    world_unlock();
    queue_local(call, CB_ProfileResponse, &r, sizeof r, 0);
    return call;
}

TACHYON_EXPORT int32_t GetPersonaId(uint8_t out[16])
{
    int persona;
    if (!L.initialized)
        return T_NotInitialized;
    world_lock();
    persona = L.w->procs[L.me].persona;
    if (persona >= 0)
        memcpy(out, L.w->personas[persona].guid, 16);
    world_unlock();
    return persona >= 0 ? T_OK : T_NotLoggedIn;
}

/* one AlertNotification per Alert=title|body setting */
TACHYON_EXPORT int32_t RequestAlerts(const char *language)
{
    int i;
    (void)language;
    if (!L.initialized)
        return T_NotInitialized;
    for (i = 0; i < L.nalerts; i++) {
        AlertNotification_t a;
        char text[256];
        char *bar;
        uint16_t used = 0;
        memset(&a, 0, sizeof a);
        copy_str(text, sizeof text, L.alerts[i]);
        bar = strchr(text, '|');
        if (bar)
            *bar++ = 0;
        a.title = pack_str(a.strings, sizeof a.strings, &used, text);
        a.bodytext = pack_str(a.strings, sizeof a.strings, &used, bar);
        queue_local(0, CB_AlertNotification, &a, sizeof a, 0);
    }
    return T_OK;
}
