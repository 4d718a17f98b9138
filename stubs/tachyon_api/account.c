/* Stand-in for the account part of "tachyon_api": sign-in with a Steam encrypted app ticket, the
 * signed-in persona and profile (with its e-mail address), persona look-ups among the accounts that
 * have signed in to the service, and service alerts. The ticket format is the one the Steam
 * stand-in issues to an owning account (stubs/Steamworks/SteamUser.cs):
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

static int persona_of_steam(uint64_t steamId)
{
    int i;
    for (i = 0; i < MAX_PERSONAS && steamId; i++)
        if (L.w->personas[i].steamId == steamId)
            return i;
    return -1;
}

/* the persona of a Steam account: created on its first sign-in, a fixed function of the id */
static int persona_for(uint64_t steamId)
{
    int free = persona_of_steam(steamId);
    persona_t *ps = L.w->personas;
    if (free >= 0)
        return free;
    for (free = 0; free < MAX_PERSONAS && ps[free].steamId != 0; free++)
        ;
    if (free == MAX_PERSONAS)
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
        r.email = pack_str(r.strings, sizeof r.strings, &used, L.w->personas[persona].email);
        r.isEmailUISuppressed = (uint8_t)L.emailUISuppressed;
        r.h.result = T_OK;     /* emailValidated stays 0: the stand-in service cannot confirm an address */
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

/* GetMyPersona (guid NULL, steamId 0), GetPersona (guid) and FindPersonaForSteamId (steamId) */
static uint64_t persona_lookup(const uint8_t *guid, uint64_t steamId)
{
    PersonaResponse_t r;
    uint16_t used = 0;
    uint64_t call;
    int persona;
    if (!L.initialized)
        return 0;
    memset(&r, 0, sizeof r);
    call = new_call();
    world_lock();
    persona = guid ? persona_index(guid) : steamId ? persona_of_steam(steamId) : L.w->procs[L.me].persona;
    r.h.result = L.w->procs[L.me].persona < 0 ? T_NotLoggedIn : persona < 0 ? T_ResultNotFound : T_OK;
    if (r.h.result == T_OK) {
        persona_t *p = &L.w->personas[persona];
        memcpy(r.personaId, p->guid, 16);
        r.steamId = p->steamId;
        r.name = pack_str(r.strings, sizeof r.strings, &used, p->name);
    }
    world_unlock();
    queue_local(call, CB_PersonaResponse, &r, sizeof r, 0);
    return call;
}

TACHYON_EXPORT uint64_t GetMyPersona(void)
{
    return persona_lookup(NULL, 0);
}

TACHYON_EXPORT uint64_t GetPersona(const uint8_t guid[16])
{
    return persona_lookup(guid, 0);
}

TACHYON_EXPORT uint64_t FindPersonaForSteamId(uint64_t steamId)
{
    return persona_lookup(NULL, steamId);
}

/* whether a Steam account has a profile with the service (it has signed in) and an e-mail address */
TACHYON_EXPORT uint64_t GetSteamProfileValidation(uint64_t steamId)
{
    SteamProfileValidationResponse_t r;
    uint64_t call;
    int persona;
    if (!L.initialized)
        return 0;
    memset(&r, 0, sizeof r);
    call = new_call();
    r.steamId = steamId;
    r.h.result = T_OK;
    world_lock();
    persona = persona_of_steam(steamId);
    if (persona >= 0) {
        memcpy(r.personaId, L.w->personas[persona].guid, 16);
        r.hasProfile = 1;
        r.hasEmail = L.w->personas[persona].email[0] != 0;
    }
    world_unlock();
    queue_local(call, CB_SteamProfileValidation, &r, sizeof r, 0);
    return call;
}

TACHYON_EXPORT uint64_t SetProfileEmail(const char *email)
{
    ResultResponse_t r;
    uint64_t call;
    int persona;
    if (!L.initialized)
        return 0;
    memset(&r, 0, sizeof r);
    call = new_call();
    world_lock();
    persona = L.w->procs[L.me].persona;
    r.h.result = persona < 0 ? T_NotLoggedIn :
                 !email || !*email || strlen(email) >= sizeof L.w->personas[0].email ? T_InvalidParameter : T_OK;
    if (r.h.result == T_OK)
        copy_str(L.w->personas[persona].email, sizeof L.w->personas[persona].email, email);
    world_unlock();
    queue_local(call, CB_SetProfileEmail, &r, sizeof r, 0);
    return call;
}

/* the validation mail goes to the profile's address: none set = ResultNotFound */
TACHYON_EXPORT uint64_t SendValidationGiftEmail(void)
{
    ResultResponse_t r;
    uint64_t call;
    int persona;
    if (!L.initialized)
        return 0;
    memset(&r, 0, sizeof r);
    call = new_call();
    world_lock();
    persona = L.w->procs[L.me].persona;
    r.h.result = persona < 0 ? T_NotLoggedIn : !L.w->personas[persona].email[0] ? T_ResultNotFound : T_OK;
    world_unlock();
    queue_local(call, CB_SendValidationGiftEmail, &r, sizeof r, 0);
    return call;
}
