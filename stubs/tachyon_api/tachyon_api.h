/* Stand-in for the native online-services library "tachyon_api" (sign-in, matchmaking, dedicated
 * servers, match reports, leaderboards) and the service behind it. This header is the one source of
 * truth for the callback contract, ids, result codes and struct layouts that
 * 003_JalmetroTachyonNET marshals; the _Static_asserts pin the offsets the managed side reads. */
#ifndef TACHYON_API_H
#define TACHYON_API_H

#include <stddef.h>
#include <stdint.h>

#define TACHYON_EXPORT __attribute__((visibility("default")))

/* TResult (003 TResult.cs) */
enum {
    T_OK = 0, T_Fail = 1, T_NotInitialized = 2, T_NotLoggedIn = 3, T_InvalidParameter = 4,
    T_BufferTooSmall = 5, T_NoCallbacksRegistered = 6, T_OutOfMemory = 7, T_ResultNotFound = 8,
    T_UserNotMemberOfMatch = 9, T_UnauthorizedCaller = 10, T_Busy = 11, T_Timeout = 12,
    T_AuthenticationFailed = 13, T_NotSupported = 14
};

/* Callback identities (field type of the common header) */
enum {
    CB_MatchmakingStatus = 2, CB_ServerNotification = 3, CB_AlertNotification = 4,
    CB_AuthenticationResponse = 200, CB_ProfileResponse = 201, CB_LeaderboardPage = 207,
    CB_MatchReportResponse = 208, CB_RegisterServerResponse = 209, CB_MatchDetailResponse = 210
};

/* Matchmaking.StatusNotification_t.MessageType / UpdateData_t.UpdateStatus */
enum { MM_Error = 0, MM_QueueUpdate, MM_MatchNotification, MM_MatchFound, MM_MatchReady, MM_MatchTeamCancel, MM_MatchPlayerLeft };
enum { UP_Unknown = 0, UP_Started, UP_Restarted, UP_Canceled, UP_Ended };
/* Server.ServerNotification_t.MessageType */
enum { SN_AgentConnectionFailed = 0, SN_Match = 1, SN_Shutdown = 2 };
/* MatchStatus / PlayerStatus */
enum { MS_Unknown = 0, MS_InProgress = 1, MS_Complete = 2, MS_Abandoned = 3 };
/* Leaderboard.RuleType.SRP, RegisterServerResponse_t.HostPort_t.ProtocolType.UDP */
enum { RULE_SRP = 1, PROTO_UDP = 1 };

/* The block a managed Callback/CallResult registers: valid until it is unregistered. run is called
 * from RunCallbacks on the caller's thread with the callback struct, which lives only during run. */
typedef struct tachyon_cb {
    void (*run)(struct tachyon_cb *self, const void *data, uint8_t ioFailure, uint64_t call);
    uint32_t id;
    uint32_t size;
} tachyon_cb;

/* Common header of every callback struct */
typedef struct {
    uint32_t size;
    uint32_t type;
    uint64_t call;
    int32_t result;
    uint32_t attachmentHandle;
} cb_header;

typedef struct {
    cb_header h;
    int32_t responseType;
    uint16_t errorMessage;
    struct { int32_t status; uint32_t queueSize; uint32_t secondsInQueue; } update;
    struct {
        uint8_t matchId[16];
        uint16_t token;
        uint8_t isHost;
        uint32_t playerCount;
        struct { uint8_t personaId[16]; uint64_t providerId; uint16_t name; uint16_t team; } players[8];
    } found;
    struct { uint64_t providerServerId; uint32_t ipAddress; uint16_t port; } ready;
    uint8_t strings[2048];
} StatusNotification_t;

typedef struct {
    cb_header h;
    int32_t responseType;
    struct { uint8_t id[16]; uint16_t token; uint16_t reserved; } match;
    uint8_t strings[2048];
} ServerNotification_t;

typedef struct {
    cb_header h;
    uint32_t portCount;
    struct { int32_t port; int32_t protocol; } ports[8];
    uint32_t ipAddress;
    uint32_t parameterCount;
    struct { uint16_t key; uint16_t value; } parameters[64];
    uint32_t heartbeatPeriod;
    uint8_t strings[2048];
} RegisterServerResponse_t;

typedef struct {
    cb_header h;
    uint8_t personaId[16];
    uint64_t steamId;
    uint16_t name;
    uint16_t reserved;
    uint8_t strings[256];
} AuthenticationResponse_t;

typedef struct {
    cb_header h;
    uint8_t personaId[16];
    uint16_t name;
    uint16_t email;
    uint8_t emailValidated;
    uint8_t isEmailUISuppressed;
    uint8_t strings[512];
} ProfileResponse_t;

typedef struct {
    cb_header h;
    uint16_t title;
    uint16_t bodytext;
    uint8_t strings[2048];
} AlertNotification_t;

typedef struct {
    cb_header h;
    uint8_t matchId[16];
} MatchReportResponse_t;

typedef struct {
    cb_header h;
    uint8_t matchId[16];
} MatchDetailResponse_t;

typedef struct {
    int64_t score;
    uint16_t wins, losses, ties;
    int16_t currentStreak;
    uint16_t longestWinStreak, longestLossStreak;
    uint16_t reserved1, reserved2;
    uint16_t bracket;
    uint8_t bracketScore, maxBracketScore;
    uint32_t reserved;
} Ranking_t;

typedef struct {
    cb_header h;
    struct { Ranking_t data; uint8_t personaId[16]; uint16_t name; uint16_t reserved1; uint32_t reserved2; } rankings[35];
    uint8_t seasonId[16];
    uint32_t count;
    int32_t ruleType;
    uint16_t leaderboardType;
    uint8_t strings[2086];
} LeaderboardPageResponse_t;

typedef struct {
    uint32_t size;
    uint32_t version;
    uint8_t matchId[16];
    int32_t status;
    uint8_t ranked;
    uint32_t playerCount;
    uint64_t startTime;
    uint64_t duration;
} MatchAttachment_t;

typedef struct {
    uint32_t size;
    uint32_t version;
    uint8_t personaId[16];
    uint64_t providerId;
    int32_t status;
    int32_t team;
} MatchPlayerAttachment_t;

#define ASSERT_AT(T, f, o) _Static_assert(offsetof(T, f) == (o), #T "." #f)
#define ASSERT_SIZE(T, s) _Static_assert(sizeof(T) == (s), "sizeof " #T)
ASSERT_SIZE(cb_header, 24);
ASSERT_AT(StatusNotification_t, responseType, 24); ASSERT_AT(StatusNotification_t, errorMessage, 28);
ASSERT_AT(StatusNotification_t, update, 32); ASSERT_AT(StatusNotification_t, found, 48);
ASSERT_AT(StatusNotification_t, found.playerCount, 68); ASSERT_AT(StatusNotification_t, found.players, 72);
ASSERT_AT(StatusNotification_t, ready, 328); ASSERT_AT(StatusNotification_t, strings, 344);
ASSERT_SIZE(StatusNotification_t, 2392);
ASSERT_AT(ServerNotification_t, match, 28); ASSERT_AT(ServerNotification_t, strings, 48); ASSERT_SIZE(ServerNotification_t, 2096);
ASSERT_AT(RegisterServerResponse_t, ports, 28); ASSERT_AT(RegisterServerResponse_t, ipAddress, 92);
ASSERT_AT(RegisterServerResponse_t, parameters, 100); ASSERT_AT(RegisterServerResponse_t, heartbeatPeriod, 356);
ASSERT_AT(RegisterServerResponse_t, strings, 360); ASSERT_SIZE(RegisterServerResponse_t, 2408);
ASSERT_AT(AuthenticationResponse_t, steamId, 40); ASSERT_AT(AuthenticationResponse_t, strings, 52); ASSERT_SIZE(AuthenticationResponse_t, 312);
ASSERT_AT(ProfileResponse_t, isEmailUISuppressed, 45); ASSERT_AT(ProfileResponse_t, strings, 46); ASSERT_SIZE(ProfileResponse_t, 560);
ASSERT_AT(AlertNotification_t, strings, 28); ASSERT_SIZE(AlertNotification_t, 2080);
ASSERT_SIZE(MatchDetailResponse_t, 40);
ASSERT_SIZE(Ranking_t, 32);
ASSERT_AT(LeaderboardPageResponse_t, rankings, 24); ASSERT_AT(LeaderboardPageResponse_t, seasonId, 1984);
ASSERT_AT(LeaderboardPageResponse_t, count, 2000); ASSERT_AT(LeaderboardPageResponse_t, leaderboardType, 2008);
ASSERT_AT(LeaderboardPageResponse_t, strings, 2010); ASSERT_SIZE(LeaderboardPageResponse_t, 4096);
ASSERT_AT(MatchAttachment_t, playerCount, 32); ASSERT_SIZE(MatchAttachment_t, 56);
ASSERT_AT(MatchPlayerAttachment_t, providerId, 24); ASSERT_SIZE(MatchPlayerAttachment_t, 40);

#endif
