/* Stand-in for the leaderboard part of "tachyon_api" and its service: one league (the primary one,
 * zero id), one open season per game type, one SRP leaderboard per (game type, leaderboard type),
 * fed by the match reports (reporting.c). Pages are computed from those win/loss records. */
#define _GNU_SOURCE
#include "stub.h"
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
            const stat_t *s = &L.w->stats[rows[i]][board];
            Ranking_t *d = &r->rankings[r->count].data;
            d->score = s->score;
            d->wins = s->wins;
            d->losses = s->losses;
            d->ties = s->ties;
            d->currentStreak = s->streak;
            d->longestWinStreak = s->longestWin;
            d->longestLossStreak = s->longestLoss;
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
