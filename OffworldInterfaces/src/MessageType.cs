
/// <summary>
/// The first byte of a game message. The values are the wire bytes the peers agree on (SteamManager
/// uses the same numbers for its own messages); the ones no code sends take free bytes.
/// </summary>
public enum MessageType : byte
{
    ACTION = 66,
    CHAT_MESSAGE = 70,
    StartGame = 71,
    COMMAND = 73,
    REQUEST = 74,
    PendingJoinLobbyReady = 75,
    WaitingOnClientsForStart = 76,
    LoadingGame = 77,
    RejoinGameInProgress = 78,
    ChangingOptions = 79,
    UPDATE_MESSAGE = 132,
    COMPRESSED_UPDATE_MESSAGE = 133,
    FAIL_OVER = 136,
    SERVER_SWITCH = 137,
    SERVER_COMMAND = 138
}
