/* Stand-in for the leaderboard part of "tachyon_api" and its service: one league (the primary one,
 * zero id), one open season per game type, one SRP leaderboard per (game type, leaderboard type),
 * fed by the match reports (reporting.c). Pages, a player's ranking after a match and the lists of
 * leagues, seasons and leaderboards are computed from those records. */
#define _GNU_SOURCE
#include "stub.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static void season_of(const char *gameType, uint8_t out[16])
{
    uint64_t h = 1469598103934665603ull;    /* FNV-1a of the game type */
    for (; *gameType; gameType++)
        h = (h ^ (uint8_t)*gameType) * 1099511628211ull;
    memcpy(out, "SEAS", 4);
    memcpy(out + 4, &h, 8);
    memset(out + 12, 0, 4);
}

int board_find(const char *gameType, const char *lbType, int create)
{
    int i, free = -1;
    for (i = 0; i < MAX_BOARDS; i++) {
        board_t *b = &L.w->boards[i];
        if (b->used && !strcmp(b->gameType, gameType) && !strcmp(b->lbType, lbType))
            return i;
        if (!b->used && free < 0)
            free = i;
    }
    if (!create || free < 0)
        return -1;
    L.w->boards[free].used = 1;
    copy_str(L.w->boards[free].gameType, sizeof L.w->boards[free].gameType, gameType);
    copy_str(L.w->boards[free].lbType, sizeof L.w->boards[free].lbType, lbType);
    season_of(gameType, L.w->boards[free].seasonId);
    L.w->boards[free].created = now_s();
    return free;
}

void stats_apply(int persona, int board, int64_t result)
{
    stat_t *s = &L.w->stats[persona][board];
    s->played++;
    s->score += 10 * result;
    if (result > 0) {
        s->wins++;
        s->streak = s->streak > 0 ? s->streak + 1 : 1;
        if (s->streak > s->longestWin)
            s->longestWin = (uint16_t)s->streak;
    } else if (result < 0) {
        s->losses++;
        s->streak = s->streak < 0 ? s->streak - 1 : -1;
        if (-s->streak > s->longestLoss)
            s->longestLoss = (uint16_t)-s->streak;
    } else {
        s->ties++;
        s->streak = 0;
    }
}

void ranking_fill(Ranking_t *d, int persona, int board)
{
    const stat_t *s = &L.w->stats[persona][board];
    d->score = s->score;
    d->wins = s->wins;
    d->losses = s->losses;
    d->ties = s->ties;
    d->currentStreak = s->streak;
    d->longestWinStreak = s->longestWin;
    d->longestLossStreak = s->longestLoss;
}

static int sortBoard;

static int by_rank(const void *x, const void *y)
{
    int a = *(const int *)x, b = *(const int *)y;
    const stat_t *sa = &L.w->stats[a][sortBoard], *sb = &L.w->stats[b][sortBoard];
    if (sa->score != sb->score)
        return sa->score > sb->score ? -1 : 1;
    if (sa->wins != sb->wins)
        return sa->wins > sb->wins ? -1 : 1;
    return a - b;
}

/* board < 0: an empty page of that season. mine: the page starts at my row plus offset (from the
 * top when I have no row). */
static uint64_t page(int board, const uint8_t season[16], const char *lbType, int32_t offset, uint32_t count, int mine)
{
    LeaderboardPageResponse_t *r = calloc(1, sizeof *r);
    uint16_t used = 0;
    uint64_t call = new_call();
    int rows[MAX_PERSONAS], n = 0, i, start = offset, me;
    r->h.result = T_OK;
    r->ruleType = RULE_SRP;
    memcpy(r->seasonId, season, 16);
    world_lock();
    me = L.w->procs[L.me].persona;
    if (mine && me < 0)
        r->h.result = T_NotLoggedIn;
    if (board >= 0 && r->h.result == T_OK) {
        for (i = 0; i < MAX_PERSONAS; i++)
            if (L.w->personas[i].steamId && L.w->stats[i][board].played)
                rows[n++] = i;
        sortBoard = board;
        qsort(rows, n, sizeof rows[0], by_rank);
        if (mine)
            for (i = 0; i < n; i++)
                if (rows[i] == me)
                    start = i + offset;
        if (start < 0)
            start = 0;
        if (count > 35)
            count = 35;
        for (i = start; i < n && r->count < count; i++) {
            ranking_fill(&r->rankings[r->count].data, rows[i], board);
            memcpy(r->rankings[r->count].personaId, L.w->personas[rows[i]].guid, 16);
            r->rankings[r->count].name = pack_str(r->strings, sizeof r->strings, &used, L.w->personas[rows[i]].name);
            r->count++;
        }
    }
    world_unlock();
    r->leaderboardType = pack_str(r->strings, sizeof r->strings, &used, lbType);
    queue_local(call, CB_LeaderboardPage, r, sizeof *r, 0);
    free(r);
    return call;
}

static uint64_t current_page(const char *gameType, const char *lbType, int32_t offset, uint32_t count, int mine)
{
    uint8_t season[16];
    int board;
    if (!L.initialized || !gameType)
        return 0;
    if (!lbType || !*lbType)
        lbType = "standard";
    season_of(gameType, season);
    world_lock();
    board = board_find(gameType, lbType, 0);
    world_unlock();
    return page(board, season, lbType, offset, count, mine);
}

static uint64_t season_page(const uint8_t season[16], const char *lbType, int32_t offset, uint32_t count, int mine)
{
    int i, board = -1;
    if (!L.initialized)
        return 0;
    if (!lbType || !*lbType)
        lbType = "standard";
    world_lock();
    for (i = 0; i < MAX_BOARDS; i++)
        if (L.w->boards[i].used && !memcmp(L.w->boards[i].seasonId, season, 16) && !strcmp(L.w->boards[i].lbType, lbType))
            board = i;
    world_unlock();
    return page(board, season, lbType, offset, count, mine);
}

TACHYON_EXPORT uint64_t GetLeaderboardPage(const uint8_t season[16], const char *lbType, int32_t offset, uint32_t count)
{
    return season_page(season, lbType, offset, count, 0);
}

TACHYON_EXPORT uint64_t GetMyLeaderboardPage(const uint8_t season[16], const char *lbType, int32_t offset, uint32_t count)
{
    return season_page(season, lbType, offset, count, 1);
}

TACHYON_EXPORT uint64_t GetCurrentLeaderboardPage(const char *gameType, const char *lbType, int32_t offset, uint32_t count)
{
    return current_page(gameType, lbType, offset, count, 0);
}

TACHYON_EXPORT uint64_t GetMyCurrentLeaderboardPage(const char *gameType, const char *lbType, int32_t offset, uint32_t count)
{
    return current_page(gameType, lbType, offset, count, 1);
}

/* my ranking on the leaderboard the match's report counted on; none yet = OK with no rows */
TACHYON_EXPORT uint64_t GetMyMatchResultRanking(const uint8_t matchId[16])
{
    MatchResultRankingResponse_t *r;
    uint16_t used = 0;
    uint64_t call;
    int i, me;
    if (!L.initialized)
        return 0;
    r = calloc(1, sizeof *r);
    call = new_call();
    world_lock();
    me = L.w->procs[L.me].persona;
    r->h.result = me < 0 ? T_NotLoggedIn : T_ResultNotFound;
    for (i = 0; i < MAX_MATCHES && me >= 0; i++) {
        match_t *mt = &L.w->matches[i];
        if (mt->state == M_FREE || memcmp(mt->guid, matchId, 16))
            continue;
        r->h.result = T_OK;
        season_of(mt->gameType, r->seasonId);
        if (mt->report.present && mt->board >= 0 && L.w->stats[me][mt->board].played) {
            ranking_fill(&r->rankings[0].data, me, mt->board);
            r->rankings[0].ruleType = RULE_SRP;
            r->rankings[0].leaderboardType = pack_str(r->strings, sizeof r->strings, &used, L.w->boards[mt->board].lbType);
            r->rankings[0].processed = 1;
            r->count = 1;
        }
        break;
    }
    world_unlock();
    queue_local(call, CB_MatchResultRanking, r, sizeof *r, 0);
    free(r);
    return call;
}

static const uint8_t primaryLeague[16];

TACHYON_EXPORT uint64_t ListLeagues(uint32_t offset)
{
    ListLeaguesResponse_t *r;
    uint16_t used = 0;
    uint64_t call;
    if (!L.initialized)
        return 0;
    r = calloc(1, sizeof *r);
    call = new_call();
    r->h.result = T_OK;
    r->offset = offset;
    r->totalCount = 1;
    if (offset == 0) {
        r->leagues[0].name = pack_str(r->strings, sizeof r->strings, &used, "Primary league");
        r->count = 1;
    }
    queue_local(call, CB_ListLeagues, r, sizeof *r, 0);
    free(r);
    return call;
}

/* the open season of a game type: it started with the game type's first leaderboard */
static void season_fill(SeasonDetail_t *d, uint8_t *strings, size_t cap, uint16_t *used, const char *gameType)
{
    char name[64];
    int i;
    season_of(gameType, d->id);
    d->startTime = d->endTime = UINT64_MAX;
    for (i = 0; i < MAX_BOARDS; i++)
        if (L.w->boards[i].used && !strcmp(L.w->boards[i].gameType, gameType) && (uint64_t)L.w->boards[i].created < d->startTime)
            d->startTime = (uint64_t)L.w->boards[i].created;
    d->gameType = pack_str(strings, cap, used, gameType);
    snprintf(name, sizeof name, "%s season", gameType);
    d->name = pack_str(strings, cap, used, name);
    d->isActive = 1;
}

static int by_start(const void *x, const void *y)
{
    const board_t *a = &L.w->boards[*(const int *)x], *b = &L.w->boards[*(const int *)y];
    return a->created != b->created ? (a->created > b->created ? -1 : 1) : strcmp(a->gameType, b->gameType);
}

/* newest first; one season per game type that has a leaderboard */
TACHYON_EXPORT uint64_t ListSeasons(const uint8_t league[16], uint32_t offset)
{
    ListSeasonsResponse_t *r;
    uint16_t used = 0;
    uint64_t call;
    int firsts[MAX_BOARDS], n = 0, i, k;
    if (!L.initialized)
        return 0;
    r = calloc(1, sizeof *r);
    call = new_call();
    r->offset = offset;
    r->h.result = memcmp(league, primaryLeague, 16) ? T_ResultNotFound : T_OK;
    world_lock();
    for (i = 0; i < MAX_BOARDS && r->h.result == T_OK; i++) {
        if (!L.w->boards[i].used)
            continue;
        for (k = 0; k < n && strcmp(L.w->boards[firsts[k]].gameType, L.w->boards[i].gameType); k++)
            ;
        if (k == n)
            firsts[n++] = i;
        else if (L.w->boards[i].created < L.w->boards[firsts[k]].created)
            firsts[k] = i;
    }
    qsort(firsts, n, sizeof firsts[0], by_start);
    for (i = (int)offset; i < n && r->count < 48; i++)
        season_fill(&r->seasons[r->count++], r->strings, sizeof r->strings, &used, L.w->boards[firsts[i]].gameType);
    world_unlock();
    r->totalCount = (uint32_t)n;
    r->leagueName = pack_str(r->strings, sizeof r->strings, &used, r->h.result == T_OK ? "Primary league" : NULL);
    queue_local(call, CB_ListSeasons, r, sizeof *r, 0);
    free(r);
    return call;
}

static int by_type(const void *x, const void *y)
{
    return strcmp(L.w->boards[*(const int *)x].lbType, L.w->boards[*(const int *)y].lbType);
}

/* the leaderboards of a season (season) or of a game type's active season (gameType), by name */
static uint64_t list_boards(const uint8_t *season, const char *gameType, uint32_t offset, int32_t result)
{
    ListLeaderboardsResponse_t *r;
    uint16_t used = 0;
    uint64_t call;
    int rows[MAX_BOARDS], n = 0, i;
    if (!L.initialized)
        return 0;
    r = calloc(1, sizeof *r);
    call = new_call();
    r->offset = offset;
    world_lock();
    for (i = 0; i < MAX_BOARDS && result == T_OK; i++) {
        board_t *b = &L.w->boards[i];
        if (b->used && (season ? !memcmp(b->seasonId, season, 16) : !strcmp(b->gameType, gameType ? gameType : "")))
            rows[n++] = i;
    }
    r->h.result = result != T_OK ? result : n ? T_OK : T_ResultNotFound;
    if (n) {
        qsort(rows, n, sizeof rows[0], by_type);
        season_fill(&r->season, r->strings, sizeof r->strings, &used, L.w->boards[rows[0]].gameType);
    }
    for (i = (int)offset; i < n && r->count < 64; i++) {
        r->leaderboards[r->count].ruleType = RULE_SRP;
        r->leaderboards[r->count++].leaderboardType = pack_str(r->strings, sizeof r->strings, &used, L.w->boards[rows[i]].lbType);
    }
    world_unlock();
    r->totalCount = (uint32_t)n;
    queue_local(call, CB_ListLeaderboards, r, sizeof *r, 0);
    free(r);
    return call;
}

TACHYON_EXPORT uint64_t ListLeaderboards(const uint8_t season[16], uint32_t offset)
{
    return list_boards(season, NULL, offset, T_OK);
}

TACHYON_EXPORT uint64_t ListActiveLeaderboards(const uint8_t league[16], const char *gameType, uint32_t offset)
{
    return list_boards(NULL, gameType, offset, memcmp(league, primaryLeague, 16) ? T_ResultNotFound : T_OK);
}
