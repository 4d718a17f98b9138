using System;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

/// <summary>
/// Peer messaging over IP (host and port) for the stand-alone servers and their clients, the
/// counterpart of SteamManager's Steam transport. The dedicated server uses it as its P2PObject.
/// </summary>
public class RakNetManagerP2P : MonoBehaviour, P2PObject
{
    const string NETWORKING_ISSUE = "The application's managers and the networking layer";

    public static bool UserInternalIP;

    static RakNetManagerP2P sInstance;

    public static RakNetManagerP2P instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("RakNetManagerP2P");
                DontDestroyOnLoad(go);
                sInstance = go.AddComponent<RakNetManagerP2P>();
            }
            return sInstance;
        }
    }

    protected Queue<byte[]> mMessageQueue = new Queue<byte[]>();

    CombinedID serverID = CombinedID.CreateInvalidID();
    bool serverEndedTheGame;
    MLobbyEntry lobbySettings;
    MLobbyMember lobbyMemberSettings;

    public bool ConnetcedToServer
    {
        get { throw new NotImplementedException(NETWORKING_ISSUE); }
    }

    public bool CreateServer(int port) { throw new NotImplementedException(NETWORKING_ISSUE); }
    public bool ConnectToServer(string ipAddress, int port) { throw new NotImplementedException(NETWORKING_ISSUE); }
    public string GetIPaddressString() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public int GetPort() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public int NumConnections() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void SendStartStandAloneServer(MLobbyEntry settings, List<MLobbyMember> members, List<sbyte> AIplayersTeam, List<sbyte> AIplayersHandicap) { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void SendServerJoiningMessage() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public bool GotGameRunMessage() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void DisconnectClients() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void DisconnectServer() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void ReadJoiningOrLeavingMessagesFromClients() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void BroadcastRunGameMessageToClients() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void BroadcastEndingGameMessageToClients() { throw new NotImplementedException(NETWORKING_ISSUE); }

    // P2PObject
    public bool Initialized() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public bool ReadMessage(out byte[] msgRecvBuffer, out CombinedID id) { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void SendServerMessage(byte[] msg, EP2PSend type) { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void BroadcastMessageToClients(byte[] msg, bool sendToPendingClients, EP2PSend type) { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void BroadcastMessageToEveryone(byte[] msg, bool sendToPendingClients, EP2PSend type) { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void ReceivedMessageFromServer() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void KeepClientAlive() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void SetMeAsServer() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public bool IsServerDead() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public CombinedID GetMyID() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public string GetMyName() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public bool IsPlayerServer() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void LeaveGame() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public bool GameReadyToStart() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public bool LostConnect() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void LeaveJoiningGame() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void BroadcastGameStaringMessageToClients() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public bool PlayingBackReplayFile() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public byte[] ReadPlayback() { throw new NotImplementedException(NETWORKING_ISSUE); }
    public void WriteToReplayFile(byte[] data) { throw new NotImplementedException(NETWORKING_ISSUE); }

    public void SetServer(CombinedID newServerID)
    {
        serverID = newServerID;
    }

    public CombinedID GetServerID()
    {
        return serverID;
    }

    // The stand-alone server is the one SetServer was given.
    public CombinedID GetStandAloneServerID()
    {
        return serverID;
    }

    public bool IsServerID(CombinedID id)
    {
        return serverID == id;
    }

    public bool NoServerSetup()
    {
        return !serverID.IsValid();
    }

    public void SetServerEndedTheGame(bool value)
    {
        serverEndedTheGame = value;
    }

    public MLobbyEntry GetLobbySettings()
    {
        if (lobbySettings == null)
        {
            lobbySettings = new MLobbyEntry();
        }
        return lobbySettings;
    }

    public MLobbyMember GetLobbyMemberSettings()
    {
        if (lobbyMemberSettings == null)
        {
            lobbyMemberSettings = new MLobbyMember();
        }
        return lobbyMemberSettings;
    }
}
