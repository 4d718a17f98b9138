/* Stand-in for the native online-services library "tachyon_api" (sign-in, matchmaking, dedicated
 * servers, match reports, leaderboards) and the service behind it. This header is the one source of
 * truth for the callback contract, ids, result codes and struct layouts that
 * Jalmetro.TachyonNET marshals; the _Static_asserts pin the offsets the managed side reads. */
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
    CB_LogMessage = 1, CB_MatchmakingStatus = 2, CB_ServerNotification = 3, CB_AlertNotification = 4,
    CB_AuthenticationResponse = 200, CB_ProfileResponse = 201, CB_PersonaResponse = 202,
    CB_SteamProfileValidation = 203, CB_SetProfileEmail = 204, CB_SendValidationGiftEmail = 205,
    CB_MatchResultRanking = 206, CB_LeaderboardPage = 207,
    CB_MatchReportResponse = 208, CB_RegisterServerResponse = 209, CB_MatchDetailResponse = 210,
    CB_CompatibilityVersion = 211, CB_UploadStorage = 212, CB_DownloadStorage = 213, CB_ListStorage = 214,
    CB_ListLeagues = 215, CB_ServerIdentity = 216, CB_ListSeasons = 217, CB_ListLeaderboards = 218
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
/* LogLevel */
enum { LOG_None = 0, LOG_Error, LOG_Warning, LOG_Info, LOG_Debug };
/* Storage.StorageType (Any = -1) / Storage.OnExistsOption */
enum { ST_Any = -1 };
enum { OE_Append = 0, OE_Overwrite, OE_Fail };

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

/* the responses of calls whose only answer is the result (SetProfileEmail, SendValidationGiftEmail,
 * SetCompatibilityVersion) */
typedef struct {
    cb_header h;
} ResultResponse_t;

typedef struct {
    cb_header h;
    int32_t level;
    uint16_t message;
    uint16_t reserved;
    uint8_t strings[512];
} LogMessage_t;

/* GetMyPersona / GetPersona / FindPersonaForSteamId */
typedef struct {
    cb_header h;
    uint8_t personaId[16];
    uint64_t steamId;
    uint16_t name;
    uint16_t reserved;
    uint8_t strings[256];
} PersonaResponse_t;

typedef struct {
    cb_header h;
    uint64_t steamId;
    uint8_t personaId[16];
    uint8_t hasProfile;         /* the account has signed in to the service */
    uint8_t hasEmail;           /* its profile has an e-mail address */
} SteamProfileValidationResponse_t;

typedef struct {
    cb_header h;
    uint8_t serverId[16];
    uint32_t ipAddress;
    uint16_t port;
    uint16_t reserved;
} ServerIdentityResponse_t;

typedef struct {
    cb_header h;
    struct { Ranking_t data; int32_t ruleType; uint16_t leaderboardType; uint8_t processed; uint8_t reserved; } rankings[35];
    uint8_t seasonId[16];
    uint32_t count;
    uint8_t strings[2564];
} MatchResultRankingResponse_t;

typedef struct {
    uint64_t startTime;
    uint64_t endTime;           /* UINT64_MAX = open */
    uint8_t id[16];
    uint16_t gameType;
    uint16_t name;
    uint8_t isActive;
} SeasonDetail_t;

typedef struct {
    cb_header h;
    struct { uint8_t id[16]; uint16_t name; uint16_t reserved; } leagues[48];
    uint32_t offset, count, totalCount;
    uint8_t strings[2048];
} ListLeaguesResponse_t;

typedef struct {
    cb_header h;
    SeasonDetail_t seasons[48];
    uint32_t offset, count, totalCount;
    uint8_t leagueId[16];
    uint16_t leagueName;
    uint8_t strings[2048];
} ListSeasonsResponse_t;

typedef struct {
    cb_header h;
    struct { int32_t ruleType; uint16_t leaderboardType; uint16_t reserved; } leaderboards[64];
    uint32_t offset, count, totalCount;
    SeasonDetail_t season;
    uint8_t strings[2048];
} ListLeaderboardsResponse_t;

/* Storage in-structs: the pointers are valid only during the call */
typedef struct {
    uint32_t size;
    const uint8_t *matchId;     /* NULL = the user only */
    const char *name;
    int32_t type;
    int32_t onExists;
    const uint8_t *buffer;      /* NULL = read file */
    uint64_t bufferLength;
    const char *file;
    uint8_t deleteOnUpload;
} StorageUploadInfo_t;

typedef struct {
    uint32_t size;
    const uint8_t *matchId, *personaId, *storageId;
    const char *name;
    int32_t type;
    uint8_t returnStorageInMemory;
} StorageDownloadInfo_t;

typedef struct {
    uint32_t size;
    const uint8_t *matchId, *personaId;
    const char *name;
    int32_t type;
    uint64_t startTime, endTime;    /* 0 = no bound */
    uint32_t offset, count;
} StorageFilters_t;

typedef struct {
    cb_header h;
    uint8_t storageId[16];
} UploadStorageResponse_t;

typedef struct {
    cb_header h;
    uint16_t dataFile;
    uint16_t name;
    int32_t storageType;
    uint8_t matchId[16], personaId[16], storageId[16];
    uint8_t strings[2048];
} DownloadStorageResponse_t;

typedef struct {
    cb_header h;
    uint32_t totalCount;
    uint32_t itemCount;
    struct { uint8_t matchId[16], personaId[16], storageId[16]; uint64_t createTime; int32_t type; uint16_t name; } items[30];
    uint8_t strings[1984];
} ListStorageResponse_t;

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
ASSERT_SIZE(PersonaResponse_t, 312);
ASSERT_AT(MatchResultRankingResponse_t, rankings[1], 64); ASSERT_AT(MatchResultRankingResponse_t, seasonId, 1424);
ASSERT_AT(MatchResultRankingResponse_t, count, 1440); ASSERT_AT(MatchResultRankingResponse_t, strings, 1444);
ASSERT_SIZE(MatchResultRankingResponse_t, 4008);
ASSERT_AT(SeasonDetail_t, gameType, 32); ASSERT_AT(SeasonDetail_t, isActive, 36); ASSERT_SIZE(SeasonDetail_t, 40);
ASSERT_AT(ListLeaguesResponse_t, offset, 984); ASSERT_AT(ListLeaguesResponse_t, strings, 996); ASSERT_SIZE(ListLeaguesResponse_t, 3048);
ASSERT_AT(ListSeasonsResponse_t, offset, 1944); ASSERT_AT(ListSeasonsResponse_t, leagueId, 1956);
ASSERT_AT(ListSeasonsResponse_t, leagueName, 1972); ASSERT_AT(ListSeasonsResponse_t, strings, 1974); ASSERT_SIZE(ListSeasonsResponse_t, 4024);
ASSERT_AT(ListLeaderboardsResponse_t, offset, 536); ASSERT_AT(ListLeaderboardsResponse_t, season, 552);
ASSERT_AT(ListLeaderboardsResponse_t, strings, 592); ASSERT_SIZE(ListLeaderboardsResponse_t, 2640);
ASSERT_AT(StorageUploadInfo_t, type, 24); ASSERT_AT(StorageUploadInfo_t, bufferLength, 40);
ASSERT_AT(StorageUploadInfo_t, deleteOnUpload, 56); ASSERT_SIZE(StorageUploadInfo_t, 64);
ASSERT_AT(StorageDownloadInfo_t, type, 40); ASSERT_AT(StorageDownloadInfo_t, returnStorageInMemory, 44); ASSERT_SIZE(StorageDownloadInfo_t, 48);
ASSERT_AT(StorageFilters_t, type, 32); ASSERT_AT(StorageFilters_t, offset, 56); ASSERT_SIZE(StorageFilters_t, 64);
ASSERT_SIZE(UploadStorageResponse_t, 40);
ASSERT_AT(DownloadStorageResponse_t, storageType, 28); ASSERT_AT(DownloadStorageResponse_t, storageId, 64);
ASSERT_AT(DownloadStorageResponse_t, strings, 80); ASSERT_SIZE(DownloadStorageResponse_t, 2128);
ASSERT_AT(ListStorageResponse_t, items, 32); ASSERT_AT(ListStorageResponse_t, items[1], 96);
ASSERT_AT(ListStorageResponse_t, strings, 1952); ASSERT_SIZE(ListStorageResponse_t, 3936);

#endif
