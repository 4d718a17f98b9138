/* Stand-in for the matchmaking and dedicated-server part of "tachyon_api" and its service: match
 * requests with filters, pairing (equal filters, match data and compatibility version), accepting,
 * hosting on a registered dedicated server or by the first player (peer to peer), the connection
 * information, heartbeats, cancel and timeouts, the server's identity. All of it lives in the
 * shared world; notifications go to each client's outbox. */
#define _GNU_SOURCE
#include "stub.h"
#include <stdio.h>
#include <string.h>

void mm_status(int proc, int32_t type, const char *error, int32_t update)
{
    StatusNotification_t n;
    uint16_t used = 0;
    memset(&n, 0, sizeof n);
    n.h.type = CB_MatchmakingStatus;
    n.h.result = T_OK;
    n.responseType = type;
    n.errorMessage = pack_str(n.strings, sizeof n.strings, &used, error);
    n.update.status = update;
    send_to(proc, &n, sizeof n);
}

static void send_found(int m, int proc, int isHost)
{
    match_t *mt = &L.w->matches[m];
    StatusNotification_t n;
    uint16_t used = 0;
    int i;
    memset(&n, 0, sizeof n);
    n.h.type = CB_MatchmakingStatus;
    n.h.result = T_OK;
    n.responseType = MM_MatchFound;
    memcpy(n.found.matchId, mt->guid, 16);
    n.found.token = pack_str(n.strings, sizeof n.strings, &used, mt->token);
    n.found.isHost = (uint8_t)isHost;
    n.found.playerCount = (uint32_t)mt->nmembers;
    for (i = 0; i < mt->nmembers; i++) {
        persona_t *p = &L.w->personas[mt->members[i].persona];
        memcpy(n.found.players[i].personaId, p->guid, 16);
        n.found.players[i].providerId = p->steamId;
        n.found.players[i].name = pack_str(n.strings, sizeof n.strings, &used, p->name);
        n.found.players[i].team = (uint16_t)i;
    }
    send_to(proc, &n, sizeof n);
}

static void send_server(int proc, int32_t type, int m)
{
    ServerNotification_t n;
    uint16_t used = 0;
    memset(&n, 0, sizeof n);
    n.h.type = CB_ServerNotification;
    n.h.result = T_OK;
    n.responseType = type;
    if (m >= 0) {
        memcpy(n.match.id, L.w->matches[m].guid, 16);
        n.match.token = pack_str(n.strings, sizeof n.strings, &used, L.w->matches[m].token);
    }
    send_to(proc, &n, sizeof n);
}

static int my_ticket(int proc)
{
    int i;
    for (i = 0; i < MAX_TICKETS; i++)
        if (L.w->tickets[i].used && L.w->tickets[i].proc == proc)
            return i;
    return -1;
}

static int same_filters(const ticket_t *a, const ticket_t *b)
{
    int i, j;
    if (a->nfilters != b->nfilters || strcmp(a->compat, b->compat) || a->ndata != b->ndata || memcmp(a->data, b->data, a->ndata))
        return 0;
    for (i = 0; i < a->nfilters; i++) {
        for (j = 0; j < b->nfilters; j++)
            if (!strcmp(a->filters[i].key, b->filters[j].key) && !strcmp(a->filters[i].value, b->filters[j].value))
                break;
        if (j == b->nfilters)
            return 0;
    }
    return 1;
}

static int hosted_filter(const ticket_t *t)
{
    int i;
    for (i = 0; i < t->nfilters; i++)
        if (!strcmp(t->filters[i].key, "host"))
            return 1;
    return 0;
}

/* a free match slot, else the oldest one that is no longer being formed */
static int match_new(void)
{
    int i, best = -1;
    for (i = 0; i < MAX_MATCHES; i++) {
        match_t *m = &L.w->matches[i];
        if (m->state == M_FREE)
            return i;
        if ((m->state == M_DONE || m->state == M_READY || m->state == M_FOUND) &&
            (best < 0 || m->createdAt < L.w->matches[best].createdAt))
            best = i;
    }
    return best;
}

/* the forming match m ends: its other tickets go back to the queue (told `type`), or are dropped
 * with an Error when `error` is given */
static void match_dissolve(int m, int except, int32_t type, const char *error)
{
    int i;
    match_t *mt = &L.w->matches[m];
    for (i = 0; i < MAX_TICKETS; i++) {
        ticket_t *t = &L.w->tickets[i];
        if (!t->used || t->match != m || t->proc == except)
            continue;
        if (error) {
            mm_status(t->proc, MM_Error, error, UP_Unknown);
            t->used = 0;
        } else {
            mm_status(t->proc, type, NULL, UP_Unknown);
            mm_status(t->proc, MM_QueueUpdate, NULL, UP_Restarted);
            t->match = -1;
        }
    }
    if (mt->server >= 0 && L.w->procs[mt->server].serverMatch == m)
        L.w->procs[mt->server].serverMatch = -1;
    mt->state = M_FREE;
}

static void tickets_of_match_free(int m)
{
    int i;
    for (i = 0; i < MAX_TICKETS; i++)
        if (L.w->tickets[i].used && L.w->tickets[i].match == m)
            L.w->tickets[i].used = 0;
}

static void match_found(int m)
{
    match_t *mt = &L.w->matches[m];
    int i;
    if (mt->hosted)
        send_found(m, mt->server, 1);
    for (i = 0; i < mt->nmembers; i++)
        send_found(m, mt->members[i].proc, mt->members[i].proc == mt->host);
    tickets_of_match_free(m);
    mt->state = M_FOUND;
    mt->stateAt = mt->startedAt = now_s();
}

static void try_assign_server(int m)
{
    int s;
    match_t *mt = &L.w->matches[m];
    for (s = 0; s < MAX_PROCS; s++) {
        proc_t *p = &L.w->procs[s];
        if (p->pid && p->server && p->serverMatch < 0) {
            p->serverMatch = m;
            mt->server = mt->host = s;
            mt->state = M_HOSTING;
            mt->stateAt = now_s();
            send_server(s, SN_Match, m);
            return;
        }
    }
}

static void pair_tickets(void)
{
    int i, j, k;
    for (i = 0; i < MAX_TICKETS; i++) {
        ticket_t *t = &L.w->tickets[i];
        int group[MAX_MEMBERS], n = 0, m;
        if (!t->used || t->match >= 0)
            continue;
        for (j = 0; j < MAX_TICKETS && n < (int)t->need; j++) {
            ticket_t *u = &L.w->tickets[j];
            if (u->used && u->match < 0 && u->need == t->need && !strcmp(u->gameType, t->gameType) && same_filters(t, u))
                group[n++] = j;
        }
        if (n < (int)t->need || (m = match_new()) < 0)
            continue;
        match_t *mt = &L.w->matches[m];
        memset(mt, 0, sizeof *mt);
        mt->state = M_FORMING;
        world_new_guid(mt->guid);
        snprintf(mt->token, sizeof mt->token, "tok-%016llx", (unsigned long long)L.w->seq * 0x9E3779B97F4A7C15ull);
        copy_str(mt->gameType, sizeof mt->gameType, t->gameType);
        copy_str(mt->lbType, sizeof mt->lbType, t->lbType);
        mt->hosted = hosted_filter(t);
        mt->host = mt->server = -1;
        mt->createdAt = mt->stateAt = now_s();
        for (k = 0; k < n; k++) {
            ticket_t *u = &L.w->tickets[group[k]];
            u->match = m;
            mt->members[k].proc = u->proc;
            mt->members[k].persona = u->persona;
            mt->members[k].accepted = 0;
            mm_status(u->proc, MM_MatchNotification, NULL, UP_Unknown);
        }
        mt->nmembers = n;
    }
}

/* the service's clock: liveness, heartbeats, pairing, accept and server timeouts */
void mm_tick(void)
{
    int i, k;
    int64_t now = now_s();
    for (i = 0; i < MAX_PROCS; i++) {
        proc_t *p = &L.w->procs[i];
        if (p->pid && !proc_alive(i)) {
            mm_drop_proc(i);
            memset(p, 0, sizeof *p);
        } else if (p->pid && p->server && now - p->lastHeartbeat > 3 * HEARTBEAT_PERIOD_S) {
            int m = p->serverMatch;
            p->server = 0;
            if (m >= 0 && L.w->matches[m].state == M_HOSTING)
                match_dissolve(m, -1, MM_Error, "The server hosting the match was lost");
            p->serverMatch = -1;
            send_server(i, SN_AgentConnectionFailed, -1);
        }
    }
    pair_tickets();
    for (i = 0; i < MAX_MATCHES; i++) {
        match_t *mt = &L.w->matches[i];
        if (mt->state == M_FORMING) {
            int all = 1;
            for (k = 0; k < mt->nmembers; k++)
                all &= mt->members[k].accepted;
            if (all && !mt->hosted) {
                mt->host = mt->members[0].proc;
                match_found(i);
            } else if (all) {
                mt->state = M_WAIT_SERVER;
                mt->stateAt = now;
                try_assign_server(i);
            } else if (now - mt->createdAt > ACCEPT_TIMEOUT_S) {
                for (k = 0; k < MAX_TICKETS; k++) {
                    ticket_t *t = &L.w->tickets[k];
                    int j;
                    if (!t->used || t->match != i)
                        continue;
                    for (j = 0; j < mt->nmembers && mt->members[j].proc != t->proc; j++)
                        ;
                    if (j < mt->nmembers && mt->members[j].accepted) {
                        t->match = -1;
                        mm_status(t->proc, MM_QueueUpdate, NULL, UP_Restarted);
                    } else {
                        mm_status(t->proc, MM_Error, "The match was not accepted in time", UP_Unknown);
                        t->used = 0;
                    }
                }
                mt->state = M_FREE;
            }
        } else if (mt->state == M_WAIT_SERVER) {
            try_assign_server(i);
            if (mt->state == M_WAIT_SERVER && now - mt->stateAt > SERVER_WAIT_S)
                match_dissolve(i, -1, MM_Error, "No server is available to host the match");
        } else if (mt->state == M_HOSTING && now - mt->stateAt > SERVER_WAIT_S) {
            match_dissolve(i, -1, MM_Error, "The server did not host the match");
        }
    }
}

/* a client goes away (Shutdown or death): its request, its matches and its server */
void mm_drop_proc(int proc)
{
    int t = my_ticket(proc), i, k;
    if (t >= 0) {
        int m = L.w->tickets[t].match;
        L.w->tickets[t].used = 0;
        if (m >= 0)
            match_dissolve(m, proc, MM_MatchPlayerLeft, NULL);
    }
    for (i = 0; i < MAX_MATCHES; i++) {
        match_t *mt = &L.w->matches[i];
        int in = mt->host == proc;
        if (mt->state != M_FOUND && mt->state != M_READY)
            continue;
        for (k = 0; k < mt->nmembers; k++)
            in |= mt->members[k].proc == proc;
        if (!in)
            continue;
        for (k = 0; k < mt->nmembers; k++)
            if (mt->members[k].proc != proc)
                mm_status(mt->members[k].proc, MM_MatchPlayerLeft, NULL, UP_Unknown);
        if (mt->host >= 0 && mt->host != proc && mt->hosted)
            mm_status(mt->host, MM_MatchPlayerLeft, NULL, UP_Unknown);
    }
    if (L.w->procs[proc].server && L.w->procs[proc].serverMatch >= 0 &&
        L.w->matches[L.w->procs[proc].serverMatch].state == M_HOSTING)
        match_dissolve(L.w->procs[proc].serverMatch, -1, MM_Error, "The server hosting the match was lost");
    L.w->procs[proc].server = 0;
    /* the slot may be taken by another client later: kept matches forget it */
    for (i = 0; i < MAX_MATCHES; i++) {
        match_t *mt = &L.w->matches[i];
        for (k = 0; k < mt->nmembers; k++)
            if (mt->members[k].proc == proc)
                mt->members[k].proc = -1;
        if (mt->host == proc)
            mt->host = -1;
        if (mt->server == proc)
            mt->server = -1;
    }
}

TACHYON_EXPORT int32_t AddFilter(const char *key, const char *value)
{
    int i;
    if (!key || !*key)
        return T_InvalidParameter;
    for (i = 0; i < L.nfilters && strcmp(L.filters[i].key, key); i++)
        ;
    if (i == MAX_FILTERS)
        return T_OutOfMemory;
    copy_str(L.filters[i].key, sizeof L.filters[i].key, key);
    copy_str(L.filters[i].value, sizeof L.filters[i].value, value);
    if (i == L.nfilters)
        L.nfilters++;
    return T_OK;
}

/* appended to the data of the next RequestMatch */
TACHYON_EXPORT int32_t AddMatchData(const uint8_t *data, uint32_t size)
{
    if (!data && size)
        return T_InvalidParameter;
    if (size > MAX_MATCH_DATA - L.nmatchData)
        return T_OutOfMemory;
    memcpy(L.matchData + L.nmatchData, data, size);
    L.nmatchData += size;
    return T_OK;
}

TACHYON_EXPORT int32_t RequestMatch(const uint8_t league[16], const char *gameType, const char *lbType, uint32_t teams, uint32_t perTeam)
{
    int i, t = -1, r = T_OK;
    (void)league;   /* one league: the primary one */
    if (!L.initialized)
        return T_NotInitialized;
    if (!gameType || !*gameType || teams * perTeam < 2 || teams * perTeam > MAX_MEMBERS)
        return T_InvalidParameter;
    world_lock();
    if (L.w->procs[L.me].persona < 0)
        r = T_NotLoggedIn;
    else if (my_ticket(L.me) >= 0)
        r = T_Busy;
    for (i = 0; i < MAX_TICKETS && r == T_OK && t < 0; i++)
        if (!L.w->tickets[i].used)
            t = i;
    if (r == T_OK && t < 0)
        r = T_Busy;
    if (r == T_OK) {
        ticket_t *tk = &L.w->tickets[t];
        memset(tk, 0, sizeof *tk);
        tk->used = 1;
        tk->proc = L.me;
        tk->persona = L.w->procs[L.me].persona;
        copy_str(tk->gameType, sizeof tk->gameType, gameType);
        copy_str(tk->lbType, sizeof tk->lbType, lbType && *lbType ? lbType : "standard");
        tk->nfilters = L.nfilters;
        memcpy(tk->filters, L.filters, sizeof L.filters);
        tk->need = teams * perTeam;
        tk->queuedAt = now_s();
        tk->match = -1;
        copy_str(tk->compat, sizeof tk->compat, L.compat);
        tk->ndata = L.nmatchData;
        memcpy(tk->data, L.matchData, L.nmatchData);
        L.nfilters = 0;
        L.nmatchData = 0;
        mm_status(L.me, MM_QueueUpdate, NULL, UP_Started);
    }
    world_unlock();
    return r;
}

TACHYON_EXPORT int32_t AcceptMatch(void)
{
    int t, k, r = T_ResultNotFound;
    if (!L.initialized)
        return T_NotInitialized;
    world_lock();
    t = my_ticket(L.me);
    if (t >= 0 && L.w->tickets[t].match >= 0 && L.w->matches[L.w->tickets[t].match].state == M_FORMING) {
        match_t *mt = &L.w->matches[L.w->tickets[t].match];
        for (k = 0; k < mt->nmembers; k++)
            if (mt->members[k].proc == L.me)
                mt->members[k].accepted = 1;
        r = T_OK;
    }
    world_unlock();
    return r;
}

TACHYON_EXPORT int32_t CancelMatchRequest(void)
{
    int t, r = T_ResultNotFound;
    if (!L.initialized)
        return T_NotInitialized;
    world_lock();
    t = my_ticket(L.me);
    if (t >= 0) {
        int m = L.w->tickets[t].match;
        L.w->tickets[t].used = 0;
        if (m >= 0)
            match_dissolve(m, L.me, MM_MatchTeamCancel, NULL);
        mm_status(L.me, MM_QueueUpdate, NULL, UP_Canceled);
        r = T_OK;
    }
    world_unlock();
    return r;
}

TACHYON_EXPORT int32_t HostMatch(const char *token)
{
    int i, r = T_ResultNotFound;
    if (!L.initialized)
        return T_NotInitialized;
    world_lock();
    for (i = 0; i < MAX_MATCHES && token; i++) {
        match_t *mt = &L.w->matches[i];
        if (mt->state != M_HOSTING || strcmp(mt->token, token))
            continue;
        if (mt->server != L.me) {
            r = T_UnauthorizedCaller;
            break;
        }
        match_found(i);
        r = T_OK;
        break;
    }
    world_unlock();
    return r;
}

/* the host says where the match runs; every member and the host are told MatchReady */
TACHYON_EXPORT int32_t SetMatchConnectionInformation(uint64_t steamId, uint32_t ip, uint16_t port)
{
    int i, k, found = -1;
    if (!L.initialized)
        return T_NotInitialized;
    world_lock();
    for (i = 0; i < MAX_MATCHES; i++) {
        match_t *mt = &L.w->matches[i];
        if (mt->host == L.me && (mt->state == M_FOUND || mt->state == M_READY) &&
            (found < 0 || mt->startedAt >= L.w->matches[found].startedAt))
            found = i;
    }
    if (found >= 0) {
        match_t *mt = &L.w->matches[found];
        StatusNotification_t n;
        memset(&n, 0, sizeof n);
        n.h.type = CB_MatchmakingStatus;
        n.h.result = T_OK;
        n.responseType = MM_MatchReady;
        n.ready.providerServerId = steamId;
        n.ready.ipAddress = ip;
        n.ready.port = port;
        for (k = 0; k < mt->nmembers; k++)
            send_to(mt->members[k].proc, &n, sizeof n);
        if (mt->hosted)
            send_to(mt->host, &n, sizeof n);
        mt->state = M_READY;
        mt->stateAt = now_s();
    }
    world_unlock();
    return found >= 0 ? T_OK : T_UnauthorizedCaller;
}

TACHYON_EXPORT uint64_t RegisterServer(uint8_t localAgent)
{
    RegisterServerResponse_t r;
    uint64_t call;
    (void)localAgent;
    if (!L.initialized)
        return 0;
    world_lock();
    if (!L.w->procs[L.me].server) {
        L.w->procs[L.me].server = 1;
        L.w->procs[L.me].serverMatch = -1;
        world_new_guid(L.w->procs[L.me].serverId);
    }
    L.w->procs[L.me].lastHeartbeat = now_s();
    world_unlock();
    memset(&r, 0, sizeof r);
    call = new_call();
    r.h.result = T_OK;
    r.portCount = 1;
    r.ports[0].port = L.serverPort;
    r.ports[0].protocol = PROTO_UDP;
    r.ipAddress = L.serverIp;
    r.heartbeatPeriod = HEARTBEAT_PERIOD_S;
    queue_local(call, CB_RegisterServerResponse, &r, sizeof r, 0);
    return call;
}

TACHYON_EXPORT int32_t UnregisterServer(void)
{
    int r = T_UnauthorizedCaller;
    if (!L.initialized)
        return T_NotInitialized;
    world_lock();
    if (L.w->procs[L.me].server) {
        int m = L.w->procs[L.me].serverMatch;
        if (m >= 0 && L.w->matches[m].state == M_HOSTING)
            match_dissolve(m, -1, MM_Error, "The server hosting the match was lost");
        L.w->procs[L.me].server = 0;
        L.w->procs[L.me].serverMatch = -1;
        r = T_OK;
    }
    world_unlock();
    return r;
}

TACHYON_EXPORT int32_t SendHeartbeat(const uint8_t (*matches)[16], uint32_t count)
{
    int r = T_UnauthorizedCaller;
    (void)matches; (void)count;
    if (!L.initialized)
        return T_NotInitialized;
    world_lock();
    if (L.w->procs[L.me].server) {
        L.w->procs[L.me].lastHeartbeat = now_s();
        r = T_OK;
    }
    world_unlock();
    return r;
}

/* the hosting server ends its match and is free for the next one; an unknown id is ResultNotFound */
TACHYON_EXPORT int32_t ReportMatchComplete(const uint8_t match[16], const char *reason)
{
    int i, r = T_ResultNotFound;
    (void)reason;
    if (!L.initialized)
        return T_NotInitialized;
    world_lock();
    for (i = 0; i < MAX_MATCHES; i++) {
        match_t *mt = &L.w->matches[i];
        if (mt->state < M_FOUND || memcmp(mt->guid, match, 16))
            continue;
        if (mt->server != L.me) {
            r = T_UnauthorizedCaller;
            break;
        }
        mt->completed = 1;
        mt->state = M_DONE;
        mt->endedAt = now_s();
        if (L.w->procs[L.me].serverMatch == i)
            L.w->procs[L.me].serverMatch = -1;
        r = T_OK;
        break;
    }
    world_unlock();
    return r;
}

/* the id the service gave this registered server, with the address it tells clients */
TACHYON_EXPORT uint64_t GetTachyonServerIdentity(void)
{
    ServerIdentityResponse_t r;
    uint64_t call;
    if (!L.initialized)
        return 0;
    memset(&r, 0, sizeof r);
    call = new_call();
    r.h.result = T_UnauthorizedCaller;
    world_lock();
    if (L.w->procs[L.me].server) {
        memcpy(r.serverId, L.w->procs[L.me].serverId, 16);
        r.ipAddress = L.serverIp;
        r.port = (uint16_t)L.serverPort;
        r.h.result = T_OK;
    }
    world_unlock();
    queue_local(call, CB_ServerIdentity, &r, sizeof r, 0);
    return call;
}
