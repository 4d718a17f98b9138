/* Stand-in for the match-report and match-detail part of "tachyon_api" and its service: a client
 * builds a report (token or match id, status, ranked flag, match and player attributes) and
 * transmits it; the first report
 * of a match is kept with it and counts for the leaderboards once. GetMatchDetail hands back a
 * reference-counted attachment over the kept report, read with the two-call attribute protocol. */
#define _GNU_SOURCE
#include "stub.h"
#include <stdlib.h>
#include <string.h>

static attr_t *attr_slot(attr_t *attrs, int *n, int cap, const char *key)
{
    int i;
    for (i = 0; i < *n; i++)
        if (!strcmp(attrs[i].key, key))
            return &attrs[i];
    if (*n == cap)
        return NULL;
    memset(&attrs[*n], 0, sizeof(attr_t));
    copy_str(attrs[*n].key, sizeof attrs[*n].key, key);
    return &attrs[(*n)++];
}

static rplayer_t *player_slot(const uint8_t persona[16])
{
    int i;
    for (i = 0; i < L.report.nplayers; i++)
        if (!memcmp(L.report.players[i].persona, persona, 16))
            return &L.report.players[i];
    if (L.report.nplayers == MAX_MEMBERS)
        return NULL;
    memset(&L.report.players[i], 0, sizeof(rplayer_t));
    memcpy(L.report.players[i].persona, persona, 16);
    return &L.report.players[L.report.nplayers++];
}

TACHYON_EXPORT int32_t SetToken(const char *token)
{
    if (!L.initialized)
        return T_NotInitialized;
    if (!token || !*token)
        return T_InvalidParameter;
    copy_str(L.report.token, sizeof L.report.token, token);
    return T_OK;
}

/* names the match by its id instead of its token; type is the match's game type */
TACHYON_EXPORT int32_t SetMatchIdentification(const char *type, const uint8_t guid[16])
{
    if (!L.initialized)
        return T_NotInitialized;
    copy_str(L.report.idType, sizeof L.report.idType, type);
    memcpy(L.report.matchId, guid, 16);
    return T_OK;
}

TACHYON_EXPORT int32_t SetMatchRanked(uint8_t ranked)
{
    if (!L.initialized)
        return T_NotInitialized;
    L.report.ranked = ranked != 0;
    return T_OK;
}

TACHYON_EXPORT int32_t SetStatus(int32_t status)
{
    if (!L.initialized)
        return T_NotInitialized;
    L.report.status = status;
    return T_OK;
}

/* a match attribute (persona NULL) or a player attribute of the report being built */
static int32_t add_attr(const uint8_t *persona, const char *key, int32_t type, const char *s, int64_t i, double f)
{
    rplayer_t *p = NULL;
    attr_t *a;
    if (!L.initialized)
        return T_NotInitialized;
    if (!key || !*key)
        return T_InvalidParameter;
    if (persona && !(p = player_slot(persona)))
        return T_OutOfMemory;
    if (!(a = p ? attr_slot(p->attrs, &p->nattrs, MAX_PLAYER_ATTRS, key) : attr_slot(L.report.attrs, &L.report.nattrs, MAX_ATTRS, key)))
        return T_OutOfMemory;
    a->type = type;
    copy_str(a->s, sizeof a->s, s);
    a->i = i;
    a->f = f;
    return T_OK;
}

TACHYON_EXPORT int32_t AddAttributeString(const char *key, const char *value)
{
    return add_attr(NULL, key, A_STRING, value, 0, 0);
}

TACHYON_EXPORT int32_t AddAttributeInt(const char *key, int64_t value)
{
    return add_attr(NULL, key, A_INT, NULL, value, 0);
}

TACHYON_EXPORT int32_t AddAttributeFloat(const char *key, double value)
{
    return add_attr(NULL, key, A_FLOAT, NULL, 0, value);
}

TACHYON_EXPORT int32_t SetPlayerStatus(const uint8_t persona[16], int32_t status)
{
    rplayer_t *p;
    if (!L.initialized)
        return T_NotInitialized;
    if (!(p = player_slot(persona)))
        return T_OutOfMemory;
    p->status = status;
    return T_OK;
}

TACHYON_EXPORT int32_t AddPlayerAttributeString(const uint8_t persona[16], const char *key, const char *value)
{
    return add_attr(persona, key, A_STRING, value, 0, 0);
}

TACHYON_EXPORT int32_t AddPlayerAttributeInt(const uint8_t persona[16], const char *key, int64_t value)
{
    return add_attr(persona, key, A_INT, NULL, value, 0);
}

TACHYON_EXPORT int32_t AddPlayerAttributeFloat(const uint8_t persona[16], const char *key, double value)
{
    return add_attr(persona, key, A_FLOAT, NULL, 0, value);
}

static const char *report_string(const report_t *r, const char *key)
{
    int i;
    for (i = 0; i < r->nattrs; i++)
        if (r->attrs[i].type == A_STRING && !strcmp(r->attrs[i].key, key))
            return r->attrs[i].s;
    return NULL;
}

int persona_index(const uint8_t guid[16])
{
    int i;
    for (i = 0; i < MAX_PERSONAS; i++)
        if (L.w->personas[i].steamId && !memcmp(L.w->personas[i].guid, guid, 16))
            return i;
    return -1;
}

/* the first report of a match: kept, and each player's "result" (+1 win, -1 loss, 0 tie) counts on
 * the leaderboard named by the report's "type" in the match's game type */
static void report_keep(match_t *mt)
{
    const char *lb = report_string(&L.report, "type");
    int board, i, k;
    mt->report = L.report;
    mt->report.present = 1;
    board = board_find(mt->gameType, lb ? lb : mt->lbType, 1);
    mt->board = board;
    for (i = 0; i < L.report.nplayers && board >= 0; i++) {
        rplayer_t *p = &L.report.players[i];
        int persona = persona_index(p->persona);
        for (k = 0; k < p->nattrs; k++)
            if (persona >= 0 && p->attrs[k].type == A_INT && !strcmp(p->attrs[k].key, "result"))
                stats_apply(persona, board, p->attrs[k].i);
    }
    if (!mt->hosted) {
        mt->state = M_DONE;
        mt->endedAt = now_s();
    }
}

TACHYON_EXPORT uint64_t Transmit(void)
{
    MatchReportResponse_t r;
    uint64_t call;
    int i, k, me;
    if (!L.initialized)
        return 0;
    memset(&r, 0, sizeof r);
    call = new_call();
    r.h.result = T_ResultNotFound;
    world_lock();
    me = L.w->procs[L.me].persona;
    if (me < 0)
        r.h.result = T_NotLoggedIn;
    for (i = 0; i < MAX_MATCHES && me >= 0; i++) {
        match_t *mt = &L.w->matches[i];
        int member = mt->server == L.me;
        if (mt->state < M_FOUND || (L.report.token[0] ? strcmp(mt->token, L.report.token) :
            memcmp(mt->guid, L.report.matchId, 16) || strcmp(mt->gameType, L.report.idType)))
            continue;
        for (k = 0; k < mt->nmembers; k++)
            member |= mt->members[k].persona == me;
        memcpy(r.matchId, mt->guid, 16);
        r.h.result = member ? T_OK : T_UserNotMemberOfMatch;
        if (member && !mt->report.present)
            report_keep(mt);
        break;
    }
    world_unlock();
    memset(&L.report, 0, sizeof L.report);
    queue_local(call, CB_MatchReportResponse, &r, sizeof r, 0);
    return call;
}

/* ---- attachments: process-local snapshots of a match, alive while referenced ---- */

#define LEVELS (1 + MAX_MEMBERS)   /* level 0 = the match, 1.. = its players */

typedef struct attachment {
    struct attachment *next;
    uint32_t handle;
    int refs;
    MatchAttachment_t match;
    MatchPlayerAttachment_t players[MAX_MEMBERS];
    attr_t attrs[LEVELS][MAX_ATTRS];
    int nattrs[LEVELS];
    int64_t values[LEVELS][MAX_ATTRS];     /* the 8-byte value slots handed out by call 2 */
} attachment;

static attachment *attachments;
static uint32_t nextHandle;

static attachment *attach_find(uint32_t handle)
{
    attachment *a;
    for (a = attachments; a; a = a->next)
        if (a->handle == handle)
            return a;
    return NULL;
}

static uint32_t attach_new(const match_t *mt)
{
    attachment *a = calloc(1, sizeof *a);
    int64_t now = now_s();
    int i;
    a->handle = ++nextHandle ? nextHandle : ++nextHandle;
    a->refs = 1;
    a->match.size = sizeof(MatchAttachment_t);
    a->match.version = 1;
    memcpy(a->match.matchId, mt->guid, 16);
    a->match.status = mt->completed ? MS_Complete : mt->report.present ? mt->report.status :
                      mt->state >= M_FOUND ? MS_InProgress : MS_Unknown;
    a->match.ranked = mt->report.ranked;
    a->match.startTime = (uint64_t)mt->startedAt;
    a->match.duration = mt->startedAt ? (uint64_t)((mt->endedAt ? mt->endedAt : now) - mt->startedAt) : 0;
    if (mt->report.present) {
        a->match.playerCount = (uint32_t)mt->report.nplayers;
        memcpy(a->attrs[0], mt->report.attrs, sizeof mt->report.attrs);
        a->nattrs[0] = mt->report.nattrs;
        for (i = 0; i < mt->report.nplayers; i++) {
            const rplayer_t *p = &mt->report.players[i];
            int persona = persona_index(p->persona);
            memcpy(a->players[i].personaId, p->persona, 16);
            a->players[i].providerId = persona >= 0 ? L.w->personas[persona].steamId : 0;
            a->players[i].status = p->status;
            a->players[i].team = i;
            memcpy(a->attrs[1 + i], p->attrs, sizeof p->attrs);
            a->nattrs[1 + i] = p->nattrs;
        }
    } else {
        a->match.playerCount = (uint32_t)mt->nmembers;
        for (i = 0; i < mt->nmembers; i++) {
            const persona_t *p = &L.w->personas[mt->members[i].persona];
            memcpy(a->players[i].personaId, p->guid, 16);
            a->players[i].providerId = p->steamId;
            a->players[i].status = mt->state >= M_FOUND ? 1 : 0;
            a->players[i].team = i;
        }
    }
    for (i = 0; i < (int)a->match.playerCount; i++) {
        a->players[i].size = sizeof(MatchPlayerAttachment_t);
        a->players[i].version = 2;
    }
    a->next = attachments;
    attachments = a;
    return a->handle;
}

void attach_release(uint32_t handle)
{
    attachment **pa;
    for (pa = &attachments; *pa; pa = &(*pa)->next)
        if ((*pa)->handle == handle) {
            if (--(*pa)->refs <= 0) {
                attachment *dead = *pa;
                *pa = dead->next;
                free(dead);
            }
            return;
        }
}

TACHYON_EXPORT uint64_t GetMatchDetail(const uint8_t guid[16])
{
    MatchDetailResponse_t r;
    uint64_t call;
    uint32_t handle = 0;
    int i;
    if (!L.initialized)
        return 0;
    memset(&r, 0, sizeof r);
    call = new_call();
    r.h.result = T_ResultNotFound;
    memcpy(r.matchId, guid, 16);
    world_lock();
    for (i = 0; i < MAX_MATCHES; i++)
        if (L.w->matches[i].state != M_FREE && !memcmp(L.w->matches[i].guid, guid, 16)) {
            handle = attach_new(&L.w->matches[i]);
            r.h.result = T_OK;
            break;
        }
    world_unlock();
    /* the response holds the attachment's first reference until its dispatch returns */
    queue_local(call, CB_MatchDetailResponse, &r, sizeof r, handle);
    return call;
}

TACHYON_EXPORT int32_t AddAttachmentReference(uint32_t handle)
{
    attachment *a = attach_find(handle);
    if (!a)
        return T_ResultNotFound;
    a->refs++;
    return T_OK;
}

TACHYON_EXPORT int32_t RemoveAttachmentReference(uint32_t handle)
{
    if (!attach_find(handle))
        return T_ResultNotFound;
    attach_release(handle);
    return T_OK;
}

TACHYON_EXPORT int32_t GetMatchAttachment(uint32_t handle, void **out, uint32_t version)
{
    attachment *a = attach_find(handle);
    if (!a)
        return T_ResultNotFound;
    if (version != 1)
        return T_NotSupported;
    *out = &a->match;
    return T_OK;
}

TACHYON_EXPORT int32_t GetMatchPlayerAttachment(uint32_t handle, uint32_t index, void **out, uint32_t version)
{
    attachment *a = attach_find(handle);
    if (!a)
        return T_ResultNotFound;
    if (version != 2)
        return T_NotSupported;
    if (index >= a->match.playerCount)
        return T_InvalidParameter;
    *out = &a->players[index];
    return T_OK;
}

/* The two-call protocol: keys == NULL asks for the count (BufferTooSmall when there is any);
 * then keys (caller's n pointers) get native-owned key strings, and the values come as native
 * 8-byte slots (int, float as double bits) or, for strings, into the caller's n pointers. */
static int32_t get_attrs(uint32_t handle, uint32_t level, int type, char **keys, void **values, char **svalues, uint32_t *count)
{
    attachment *a = attach_find(handle);
    int idx[MAX_ATTRS], n = 0, i;
    if (values)
        *values = NULL;
    if (!a)
        return T_ResultNotFound;
    if (level > a->match.playerCount || !count)
        return T_InvalidParameter;
    for (i = 0; i < a->nattrs[level]; i++)
        if (a->attrs[level][i].type == type)
            idx[n++] = i;
    if (!keys || *count < (uint32_t)n) {
        *count = (uint32_t)n;
        return n > 0 ? T_BufferTooSmall : T_OK;
    }
    for (i = 0; i < n; i++) {
        attr_t *at = &a->attrs[level][idx[i]];
        keys[i] = at->key;
        if (type == A_INT)
            a->values[level][i] = at->i;
        else if (type == A_FLOAT)
            memcpy(&a->values[level][i], &at->f, 8);
        else
            svalues[i] = at->s;
    }
    if (values)
        *values = a->values[level];
    *count = (uint32_t)n;
    return T_OK;
}

TACHYON_EXPORT int32_t GetAttributesInt(uint32_t h, char **keys, void **values, uint32_t *count)
{
    return get_attrs(h, 0, A_INT, keys, values, NULL, count);
}

TACHYON_EXPORT int32_t GetAttributesFloat(uint32_t h, char **keys, void **values, uint32_t *count)
{
    return get_attrs(h, 0, A_FLOAT, keys, values, NULL, count);
}

TACHYON_EXPORT int32_t GetAttributesString(uint32_t h, char **keys, char **values, uint32_t *count)
{
    return get_attrs(h, 0, A_STRING, keys, NULL, values, count);
}

TACHYON_EXPORT int32_t GetPlayerAttributesInt(uint32_t h, uint32_t index, char **keys, void **values, uint32_t *count)
{
    return get_attrs(h, index + 1, A_INT, keys, values, NULL, count);
}

TACHYON_EXPORT int32_t GetPlayerAttributesFloat(uint32_t h, uint32_t index, char **keys, void **values, uint32_t *count)
{
    return get_attrs(h, index + 1, A_FLOAT, keys, values, NULL, count);
}

TACHYON_EXPORT int32_t GetPlayerAttributesString(uint32_t h, uint32_t index, char **keys, char **values, uint32_t *count)
{
    return get_attrs(h, index + 1, A_STRING, keys, NULL, values, count);
}
