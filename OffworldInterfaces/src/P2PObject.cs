/*
 * Peer-to-peer session contract using Steam send types: reading messages and sending them between
 * server and clients, tracking and assigning the server, keep-alive and connection state, leaving
 * games, lobby settings, and replay-file reading and writing.
 */
using Steamworks;


public interface P2PObject {
    bool Initialized();
    /// <summary>
    /// Returns a bool and hands back the message bytes and sender ID through out parameters.
    /// </summary>
    bool ReadMessage(out byte[] msgRecvBuffer, out CombinedID id);
    void SendServerMessage(byte[] msg, EP2PSend type);
    /// <summary>
    /// sendToPendingClients chooses whether clients still joining get the message too.
    /// </summary>
    void BroadcastMessageToClients(byte[] msg, bool sendToPendingClients, EP2PSend type);
    void BroadcastMessageToEveryone(byte[] msg, bool sendToPendingClients, EP2PSend type);
    void ReceivedMessageFromServer();
    void KeepClientAlive();
    void SetMeAsServer();
    void SetServer(CombinedID newServerID);
    bool IsServerDead();
    CombinedID GetMyID();
    string GetMyName();
    CombinedID GetServerID();
    bool IsPlayerServer();
    bool IsServerID(CombinedID id);
    void SetServerEndedTheGame(bool value);
    bool NoServerSetup();

    void LeaveGame();

    CombinedID GetStandAloneServerID();

    bool GameReadyToStart();
    bool LostConnect();

    void LeaveJoiningGame();

    MLobbyEntry GetLobbySettings();
    MLobbyMember GetLobbyMemberSettings();

    void BroadcastGameStaringMessageToClients();
    bool PlayingBackReplayFile();
    byte[] ReadPlayback();
    void WriteToReplayFile(byte[] data);
}
