/* Stand-in for the native online-services library "tachyon_api": internal declarations.
 * The "service" is a shared world (world_t) in a file that every process using the library on this
 * machine maps and locks; each library instance is one client (or dedicated server) of it. */
#ifndef TACHYON_STUB_H
#define TACHYON_STUB_H

#include "tachyon_api.h"

#define MAX_PERSONAS 64
#define MAX_PROCS 16
#define MAX_TICKETS 16
#define MAX_MATCHES 32
#define MAX_BOARDS 16
#define MAX_MEMBERS 8
#define MAX_FILTERS 8
#define MAX_ATTRS 8
#define MAX_MATCH_DATA 256
#define MAX_PLAYER_ATTRS 4
#define OUTBOX_SLOTS 32
#define EVENT_MAX 2400

#define ACCEPT_TIMEOUT_S 30     /* a forming match waits this long for every AcceptMatch */
#define SERVER_WAIT_S 60        /* a hosted match waits this long for an idle dedicated server */
#define HEARTBEAT_PERIOD_S 5    /* told to a registered server; 3 silent periods = gone */

typedef struct { uint8_t guid[16]; uint64_t steamId; char name[48]; char email[64]; } persona_t;
typedef struct { int64_t score; uint16_t wins, losses, ties; int16_t streak; uint16_t longestWin, longestLoss; uint32_t played; } stat_t;
typedef struct { int used; char gameType[32]; char lbType[32]; uint8_t seasonId[16]; int64_t created; } board_t;
typedef struct { uint32_t size; uint8_t data[EVENT_MAX]; } event_t;

typedef struct {
    int32_t pid;                /* 0 = free slot */
    uint64_t nonce;             /* tells library instances of one process apart */
    int persona;                /* signed-in persona, -1 = none */
    int server;                 /* registered as a dedicated server */
    int serverMatch;            /* match the server is hosting, -1 = idle */
    int64_t lastHeartbeat;
    uint8_t serverId[16];       /* given by RegisterServer */
    uint32_t outHead, outTail;  /* notifications waiting for this client's RunCallbacks */
    event_t outbox[OUTBOX_SLOTS];
} proc_t;

typedef struct { char key[32]; char value[64]; } filter_t;

typedef struct {
    int used;
    int proc, persona;
    char gameType[32], lbType[32];
    int nfilters;
    filter_t filters[MAX_FILTERS];
    uint32_t need;              /* teams x players per team */
    char compat[32];            /* SetCompatibilityVersion; pairs only with equal ones */
    uint32_t ndata;             /* AddMatchData; pairs only with equal data */
    uint8_t data[MAX_MATCH_DATA];
    int64_t queuedAt;
    int match;                  /* forming match, -1 = none */
} ticket_t;

enum { A_INT = 0, A_FLOAT = 1, A_STRING = 2 };
typedef struct { char key[32]; int32_t type; char s[64]; int64_t i; double f; } attr_t;
typedef struct { uint8_t persona[16]; int32_t status; int nattrs; attr_t attrs[MAX_PLAYER_ATTRS]; } rplayer_t;
typedef struct { int present; char token[40]; uint8_t matchId[16]; char idType[32]; uint8_t ranked; int32_t status; int nattrs; attr_t attrs[MAX_ATTRS]; int nplayers; rplayer_t players[MAX_MEMBERS]; } report_t;

enum { M_FREE = 0, M_FORMING, M_WAIT_SERVER, M_HOSTING, M_FOUND, M_READY, M_DONE };
typedef struct { int proc, persona, accepted; } member_t;
typedef struct {
    int state;
    uint8_t guid[16];
    char token[40];
    char gameType[32], lbType[32];
    int hosted;
    int nmembers;
    member_t members[MAX_MEMBERS];
    int host;                   /* proc that may SetMatchConnectionInformation, -1 = none yet */
    int server;                 /* dedicated server proc of a hosted match, -1 = none */
    int64_t createdAt, stateAt, startedAt, endedAt;
    int completed;              /* the server reported the match complete */
    report_t report;            /* the first report transmitted for the match */
    int board;                  /* the leaderboard that report counted on, -1 = none */
} match_t;

typedef struct {
    uint32_t magic, version;
    uint64_t seq;
    persona_t personas[MAX_PERSONAS];
    board_t boards[MAX_BOARDS];
    stat_t stats[MAX_PERSONAS][MAX_BOARDS];
    proc_t procs[MAX_PROCS];
    ticket_t tickets[MAX_TICKETS];
    match_t matches[MAX_MATCHES];
} world_t;

/* process-local state of this library instance */
typedef struct {
    int initialized;
    world_t *w;
    int fd;
    int me;                     /* my slot in w->procs */
    uint64_t nonce;
    uint32_t serverIp;          /* ServerAddress setting, octets in memory order */
    int serverPort;             /* ServerPort setting */
    char alerts[8][256];        /* Alert=title|body settings */
    int nalerts;
    int nfilters;               /* filters for the next RequestMatch */
    filter_t filters[MAX_FILTERS];
    report_t report;            /* the report being built */
    char stateDir[400];
    char cachePath[400];        /* SetCachePath; else <stateDir>/cache */
    int32_t logLevel;           /* SetLogCallbackLevel: LogMessage callbacks up to this level */
    int emailUISuppressed;      /* SuppressEmailUI */
    char compat[32];            /* SetCompatibilityVersion */
    uint32_t nmatchData;        /* AddMatchData for the next RequestMatch */
    uint8_t matchData[MAX_MATCH_DATA];
} local_t;

extern local_t L;

/* core.c */
uint64_t new_call(void);
void queue_local(uint64_t call, uint32_t type, void *data, uint32_t size, uint32_t attachment);
uint16_t pack_str(uint8_t *strings, size_t cap, uint16_t *used, const char *s);
int64_t now_s(void);
void copy_str(char *dst, size_t cap, const char *src);
void log_msg(int32_t level, const char *text);

/* world.c */
int world_attach(const char *dir);
void world_detach(void);
void world_lock(void);
void world_unlock(void);
void world_new_guid(uint8_t out[16]);
void send_to(int proc, void *data, uint32_t size);
int proc_alive(int proc);

/* matchmaking.c */
void mm_tick(void);
void mm_drop_proc(int proc);
void mm_status(int proc, int32_t type, const char *error, int32_t update);

/* reporting.c */
void attach_release(uint32_t handle);
int persona_index(const uint8_t guid[16]);

/* leaderboard.c */
int board_find(const char *gameType, const char *lbType, int create);
void stats_apply(int persona, int board, int64_t result);
void ranking_fill(Ranking_t *d, int persona, int board);

#endif
