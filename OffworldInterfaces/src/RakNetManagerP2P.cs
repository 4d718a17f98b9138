using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Steamworks;

/// <summary>
/// Peer messaging over IP (host and port) for the stand-alone servers and their clients, the
/// counterpart of SteamManager's Steam transport. The dedicated server uses it as its P2PObject.
/// Messages go over TCP as frames (a 4-byte length, then the bytes). A client's first frame tells
/// the server its Steam id, so players the roster lists by Steam id are known here too. Nothing
/// runs in the background: reading, counting connections and asking for the connection take in
/// whatever has arrived (and so does Update, every frame).
/// </summary>
public class RakNetManagerP2P : MonoBehaviour, P2PObject
{
    private const float TIME_OUT_PERIOD = 30f;
    private const float PING_TIME = 2f;
    private const string SETTINGS_FILE = "/raknet.cfg";

    public static bool UserInternalIP;

    static RakNetManagerP2P sInstance;
    static string szServerAddress;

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

    /// <summary>
    /// The machine the stand-alone server runs on, and the address a server listens on: "address=..."
    /// in raknet.cfg under streamingAssets, otherwise this machine's loopback address.
    /// </summary>
    public static string ServerAddress
    {
        get
        {
            if (szServerAddress == null)
            {
                szServerAddress = IPAddress.Loopback.ToString();
                string path = Application.streamingAssetsPath + SETTINGS_FILE;
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] pair = line.Split('=');
                        if (pair.Length == 2 && pair[0].Trim() == "address" && pair[1].Trim().Length > 0)
                        {
                            szServerAddress = pair[1].Trim();
                        }
                    }
                }
            }
            return szServerAddress;
        }
        set { szServerAddress = value; }
    }

    class Connection
    {
        public TcpClient client;
        public Task connecting;     // a client's connection attempt; null for an accepted one
        public bool accepted;       // accepted by our listener (the peer is a client)
        public bool helloDone;      // the Steam id frame was sent (client) or read (server)
        public ulong steamID;       // the peer's Steam id, from its first frame
        public string address;
        public int port;
        public byte[] buffer = new byte[4096];
        public int filled;

        public bool Connected
        {
            get { return (connecting == null || connecting.IsCompleted) && client.Connected; }
        }

        public CombinedID PeerID
        {
            get { return new CombinedID(steamID, address, port); }
        }
    }

    protected Queue<byte[]> mMessageQueue = new Queue<byte[]>();
    Queue<Connection> mSenderQueue = new Queue<Connection>();

    TcpListener mListener;
    List<Connection> mClients = new List<Connection>();
    Connection mServerConnection;

    CombinedID serverID = CombinedID.CreateInvalidID();
    bool serverEndedTheGame;
    float TimeStampOfLastMessageFromServer;
    float TimeStampOfLastMessageSentFromClient;
    ReplayFile replayFile = new ReplayFile();
    MLobbyEntry lobbySettings;
    MLobbyMember lobbyMemberSettings;

    public bool ConnetcedToServer
    {
        get
        {
            Receive();
            return mServerConnection != null && mServerConnection.Connected;
        }
    }

    void Update()
    {
        Receive();
    }

    void OnDestroy()
    {
        DisconnectServer();
        CloseServerConnection();
    }

    //*****************************************
    // Connections
    //*****************************************

    // Listens on the given port (0 takes a free one): on the configured address, or with
    // UserInternalIP on the machine's internal address (the one the server then publishes).
    public bool CreateServer(int port)
    {
        DisconnectServer();
        try
        {
            string host = UserInternalIP ? Network.player.ipAddress : ServerAddress;
            IPAddress address;
            if (!IPAddress.TryParse(host, out address))
            {
                address = Dns.GetHostAddresses(host)[0];
            }
            mListener = new TcpListener(address, port);
            mListener.Start();
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("CreateServer: could not listen on port " + port + ": " + e.Message);
            mListener = null;
            return false;
        }
    }

    // Starts connecting; true while the attempt is under way (ConnetcedToServer tells when it is up).
    public bool ConnectToServer(string ipAddress, int port)
    {
        CloseServerConnection();
        try
        {
            IPAddress address;
            TcpClient client = (IPAddress.TryParse(ipAddress, out address)) ? new TcpClient(address.AddressFamily) : new TcpClient(AddressFamily.InterNetwork);
            client.NoDelay = true;
            mServerConnection = new Connection { client = client, address = ipAddress, port = port };
            mServerConnection.connecting = client.ConnectAsync(ipAddress, port);
            serverEndedTheGame = false;
            TimeStampOfLastMessageFromServer = Time.unscaledTime;
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("ConnectToServer: " + ipAddress + ":" + port + ": " + e.Message);
            mServerConnection = null;
            return false;
        }
    }

    // The address the peers see: a client's end of its connection, else where the server listens.
    public string GetIPaddressString()
    {
        IPEndPoint endPoint = LocalEndPoint();
        return (endPoint != null) ? endPoint.Address.ToString() : ServerAddress;
    }

    public int GetPort()
    {
        IPEndPoint endPoint = LocalEndPoint();
        return (endPoint != null) ? endPoint.Port : 0;
    }

    IPEndPoint LocalEndPoint()
    {
        if (mServerConnection != null && mServerConnection.Connected)
        {
            return (IPEndPoint)mServerConnection.client.Client.LocalEndPoint;
        }
        if (mListener != null)
        {
            return (IPEndPoint)mListener.LocalEndpoint;
        }
        return null;
    }

    public int NumConnections()
    {
        Receive();
        int count = 0;
        foreach (Connection c in mClients)
        {
            if (c.Connected)
                count++;
        }
        if (mServerConnection != null && mServerConnection.Connected)
            count++;
        return count;
    }

    // Closes every client's connection; the server keeps listening.
    public void DisconnectClients()
    {
        foreach (Connection c in mClients)
        {
            c.client.Close();
        }
        mClients.Clear();
        DropQueued(c => c.accepted);
    }

    // Stops the server: it no longer listens and its clients are disconnected.
    public void DisconnectServer()
    {
        DisconnectClients();
        if (mListener != null)
        {
            mListener.Stop();
            mListener = null;
        }
    }

    void CloseServerConnection()
    {
        if (mServerConnection != null)
        {
            mServerConnection.client.Close();
            Connection old = mServerConnection;
            mServerConnection = null;
            DropQueued(c => c == old);
        }
    }

    void DropQueued(Predicate<Connection> from)
    {
        int count = mSenderQueue.Count;
        for (int i = 0; i < count; i++)
        {
            byte[] msg = mMessageQueue.Dequeue();
            Connection sender = mSenderQueue.Dequeue();
            if (!from(sender))
            {
                mMessageQueue.Enqueue(msg);
                mSenderQueue.Enqueue(sender);
            }
        }
    }

    // Accepts waiting clients, finishes connecting, and queues every whole frame that has arrived.
    void Receive()
    {
        if (mListener != null)
        {
            while (mListener.Pending())
            {
                TcpClient client = mListener.AcceptTcpClient();
                client.NoDelay = true;
                IPEndPoint remote = (IPEndPoint)client.Client.RemoteEndPoint;
                mClients.Add(new Connection { client = client, accepted = true, address = remote.Address.ToString(), port = remote.Port });
            }
        }

        if (mServerConnection != null && mServerConnection.connecting.IsCompleted)
        {
            if (mServerConnection.connecting.IsFaulted || !mServerConnection.client.Connected)
            {
                Debug.LogError("Could not connect to server " + mServerConnection.address + ":" + mServerConnection.port);
                CloseServerConnection();
            }
            else if (!mServerConnection.helloDone)
            {
                SendHello(mServerConnection);
            }
        }

        for (int i = mClients.Count - 1; i >= 0; i--)
        {
            if (!ReceiveFrom(mClients[i]))
            {
                mClients[i].client.Close();
                mClients.RemoveAt(i);
            }
        }
        if (mServerConnection != null && mServerConnection.Connected && !ReceiveFrom(mServerConnection))
        {
            // the server went away: IsServerDead reports it
            mServerConnection.client.Close();
            mServerConnection = null;
        }
    }

    // False once the peer has closed the connection.
    bool ReceiveFrom(Connection c)
    {
        try
        {
            Socket socket = c.client.Client;
            if (socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0)
            {
                return false;
            }
            while (socket.Available > 0)
            {
                if (c.filled == c.buffer.Length)
                {
                    Array.Resize(ref c.buffer, c.buffer.Length * 2);
                }
                c.filled += socket.Receive(c.buffer, c.filled, c.buffer.Length - c.filled, SocketFlags.None);
            }
        }
        catch (Exception)
        {
            return false;
        }

        int start = 0;
        while (c.filled - start >= 4)
        {
            int length = BitConverter.ToInt32(c.buffer, start);
            if (c.filled - start - 4 < length)
            {
                if (c.buffer.Length < length + 4)
                {
                    Array.Resize(ref c.buffer, length + 4);
                }
                break;
            }
            byte[] frame = new byte[length];
            Array.Copy(c.buffer, start + 4, frame, 0, length);
            start += 4 + length;

            if (c.accepted && !c.helloDone)
            {
                c.helloDone = true;
                c.steamID = BitConverter.ToUInt64(frame, 0);
            }
            else
            {
                mMessageQueue.Enqueue(frame);
                mSenderQueue.Enqueue(c);
            }
        }
        Array.Copy(c.buffer, start, c.buffer, 0, c.filled - start);
        c.filled -= start;
        return true;
    }

    // A client's first frame: its Steam id (0 without Steam).
    void SendHello(Connection c)
    {
        c.helloDone = true;
        Send(c, BitConverter.GetBytes(MySteamID().m_SteamID));
    }

    void Send(Connection c, byte[] msg)
    {
        if (c == null || !c.Connected)
        {
            return;
        }
        if (!c.accepted && !c.helloDone)
        {
            SendHello(c);
        }
        byte[] frame = new byte[msg.Length + 4];
        BitConverter.GetBytes(msg.Length).CopyTo(frame, 0);
        msg.CopyTo(frame, 4);
        try
        {
            c.client.GetStream().Write(frame, 0, frame.Length);
        }
        catch (Exception e)
        {
            Debug.Log("RakNetManagerP2P: send to " + c.address + ":" + c.port + " failed: " + e.Message);
        }
    }

    // The client connection of a roster entry: the same Steam id, or the same address and port.
    Connection FindClient(CombinedID id)
    {
        foreach (Connection c in mClients)
        {
            if ((id.ValidSteamID() && id.steamID.m_SteamID == c.steamID) || (id.ValidIP() && id.IPaddress == c.address && id.port == c.port))
                return c;
        }
        return null;
    }

    // A peer as the roster names it (by Steam id or by address and port), else all that is known.
    CombinedID RosterID(CombinedID id)
    {
        ClientConnectionData client = AppMain.gApp.NetworkP2P.ConnectionData.FindClientConnectionData(id);
        return (client != null) ? client.playerID : id;
    }

    CSteamID MySteamID()
    {
        return (AppMain.gApp.SteamManager != null) ? AppMain.gApp.SteamManager.GetSteamID : new CSteamID(0);
    }

    //*****************************************
    // Stand-alone server start (lobby host and hosted quick match clients)
    //*****************************************

    // StartGame: [71][lobby][byte n][n members][byte k][k x (sbyte team, sbyte handicap)] to the server.
    public void SendStartStandAloneServer(MLobbyEntry settings, List<MLobbyMember> members, List<sbyte> AIplayersTeam, List<sbyte> AIplayersHandicap)
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((byte)MessageType.StartGame);
            settings.Serialize(writer);
            writer.Write((byte)members.Count);
            foreach (MLobbyMember member in members)
            {
                member.Serialize(writer);
            }
            int numAI = (AIplayersTeam != null) ? AIplayersTeam.Count : 0;
            writer.Write((byte)numAI);
            for (int i = 0; i < numAI; i++)
            {
                writer.Write(AIplayersTeam[i]);
                writer.Write((AIplayersHandicap != null && i < AIplayersHandicap.Count) ? AIplayersHandicap[i] : (sbyte)AppMain.gApp.infos().Globals.DEFAULT_HANDICAP);
            }
            SendServerMessage(stream.ToArray(), EP2PSend.k_EP2PSendReliable);
        }
    }

    public void SendServerJoiningMessage()
    {
        byte[] data = new byte[AppMain.SIZE_OF_BYTE + AppMain.SIZE_OF_BYTE];
        data[0] = (byte)ClientGameMessages.ClientMesageList.JoiningGame;
        data[1] = (byte)GetLobbyMemberSettings().Handicap;
        SendServerMessage(data, EP2PSend.k_EP2PSendUnreliable);
    }

    // A client waiting for the server's RunGame (everything it reads comes from its one server);
    // the slots it carries replace the roster.
    public bool GotGameRunMessage()
    {
        byte[] message;
        CombinedID fromWho;
        while (ReadMessage(out message, out fromWho))
        {
            ReceivedMessageFromServer();
            switch (message[0])
            {
                case (byte)ServerGameMessages.ServerMessageList.GameStarting:
                    // the server's own id in it is skipped: this client knows the server by the
                    // address it connected to
                    ReadClientSlots(message, true);
                    break;
                case (byte)ServerGameMessages.ServerMessageList.Ping:
                    break;
                case (byte)ServerGameMessages.ServerMessageList.RunGame:
                    ReadClientSlots(message, false);
                    return true;
                case (byte)ServerGameMessages.ServerMessageList.EndGame:
                    Debug.Log("Server has sent the end game message");
                    serverEndedTheGame = true;
                    return false;
                default:
                    Debug.Log("GotGameRunMessage: Received invalid message type from server while waiting for game to start: " + message[0]);
                    break;
            }
        }
        return false;
    }

    void ReadClientSlots(byte[] message, bool skipServerID)
    {
        using (MemoryStream stream = new MemoryStream(message))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            reader.ReadByte();
            if (skipServerID)
            {
                CombinedID ignored = CombinedID.CreateInvalidID();
                ignored.Serialize(reader);
            }
            AppMain.gApp.NetworkP2P.ConnectionData.ReadClientConnectionData(reader);
        }
    }

    // Server: clients that say they joined are no longer pending; those that left are inactive.
    public void ReadJoiningOrLeavingMessagesFromClients()
    {
        byte[] data;
        CombinedID id;
        while (ReadMessage(out data, out id))
        {
            ClientConnectionData client = AppMain.gApp.NetworkP2P.ConnectionData.FindClientConnectionData(id);
            if (client == null || data.Length == 0)
                continue;

            client.tickCountLastData = Time.unscaledTime;
            switch (data[0])
            {
                case (byte)ClientGameMessages.ClientMesageList.JoiningGame:
                    if (data.Length < 2)
                        break;
                    client.pending = false;
                    client.handicap = (sbyte)data[1];
                    break;
                case (byte)ClientGameMessages.ClientMesageList.LeavingGame:
                    client.active = false;
                    break;
            }
        }
    }

    public void BroadcastRunGameMessageToClients()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((byte)ServerGameMessages.ServerMessageList.RunGame);
            AppMain.gApp.NetworkP2P.ConnectionData.WriteClientConnectionData(writer);
            BroadcastMessageToClients(stream.ToArray(), false, EP2PSend.k_EP2PSendReliable);
        }
    }

    public void BroadcastEndingGameMessageToClients()
    {
        BroadcastMessageToClients(ServerGameMessages.endGameMSg, false, EP2PSend.k_EP2PSendReliable);
    }

    //*****************************************
    // P2PObject
    //*****************************************

    public bool Initialized()
    {
        return mListener != null || (mServerConnection != null && mServerConnection.Connected);
    }

    public bool ReadMessage(out byte[] msgRecvBuffer, out CombinedID id)
    {
        Receive();
        if (mMessageQueue.Count == 0)
        {
            msgRecvBuffer = null;
            id = CombinedID.CreateInvalidID();
            return false;
        }
        msgRecvBuffer = mMessageQueue.Dequeue();
        Connection sender = mSenderQueue.Dequeue();
        id = sender.accepted ? RosterID(sender.PeerID) : new CombinedID(sender.address, sender.port);
        return true;
    }

    // Every send is reliable and ordered here (TCP); the EP2PSend type changes nothing.
    public void SendServerMessage(byte[] msg, EP2PSend type)
    {
        TimeStampOfLastMessageSentFromClient = Time.unscaledTime;
        Send(mServerConnection, msg);
    }

    public void BroadcastMessageToClients(byte[] msg, bool sendToPendingClients, EP2PSend type)
    {
        Receive();
        foreach (ClientConnectionData client in AppMain.gApp.NetworkP2P.ConnectionData.ActiveClients)
        {
            if (client.pending && !sendToPendingClients)
                continue;
            if (client.playerID != serverID)
                Send(FindClient(client.playerID), msg);
        }
    }

    public void BroadcastMessageToEveryone(byte[] msg, bool sendToPendingClients, EP2PSend type)
    {
        Receive();
        CombinedID me = GetMyID();
        foreach (ClientConnectionData client in AppMain.gApp.NetworkP2P.ConnectionData.ActiveClients)
        {
            if (client.pending && !sendToPendingClients)
                continue;
            if (client.playerID != me)
                Send(FindClient(client.playerID), msg);
        }
    }

    public void ReceivedMessageFromServer()
    {
        TimeStampOfLastMessageFromServer = Time.unscaledTime;
    }

    public void KeepClientAlive()
    {
        if (Time.unscaledTime - TimeStampOfLastMessageSentFromClient > PING_TIME)
            SendServerMessage(ClientGameMessages.clientPingMSg, EP2PSend.k_EP2PSendUnreliableNoDelay);
    }

    public void SetMeAsServer()
    {
        serverID = GetMyID();
    }

    public bool IsServerDead()
    {
        if (serverEndedTheGame)
            return true;

        // the connection failed or the server hung up
        Receive();
        if (mServerConnection == null)
            return true;

        bool serverDead = (Time.unscaledTime - TimeStampOfLastMessageFromServer > TIME_OUT_PERIOD);
        if (serverDead)
            Debug.Log("IsServerDead: Server has timed out");
        return serverDead;
    }

    // A server is its listening address; a client is what the roster calls it (its Steam id, or
    // the address and port the server sees).
    public CombinedID GetMyID()
    {
        if (mListener != null)
        {
            return new CombinedID(GetIPaddressString(), GetPort());
        }
        return RosterID(new CombinedID(MySteamID().m_SteamID, GetIPaddressString(), GetPort()));
    }

    public string GetMyName()
    {
        return (AppMain.gApp.SteamManager != null) ? AppMain.gApp.SteamManager.GetMyName() : AppMain.gApp.GameOptions.playersSteamName;
    }

    // The end that listens is the server.
    public bool IsPlayerServer()
    {
        return mListener != null;
    }

    // The server tells its clients the game ended; a client tells the server it leaves and hangs up.
    public void LeaveGame()
    {
        replayFile.Close();
        GetLobbySettings().WantReplayFile = false;
        LeaveJoiningGame();
    }

    public bool GameReadyToStart()
    {
        if (IsPlayerServer())
        {
            ReadJoiningOrLeavingMessagesFromClients();
            if (AppMain.gApp.NetworkP2P.ConnectionData.IsEveryoneReady())
            {
                BroadcastRunGameMessageToClients();
                return true;
            }
            AppMain.gApp.NetworkP2P.BroadcastPingToClients(true);
            return false;
        }
        SendServerJoiningMessage();
        return GotGameRunMessage();
    }

    public bool LostConnect()
    {
        if (IsPlayerServer())
        {
            AppMain.gApp.NetworkP2P.ConnectionData.CheckForTimedOutClients(serverID);
            return false;
        }
        if (IsServerDead())
        {
            serverID = CombinedID.CreateInvalidID();
            return true;
        }
        return false;
    }

    public void LeaveJoiningGame()
    {
        if (IsPlayerServer())
        {
            BroadcastEndingGameMessageToClients();
        }
        else
        {
            SendServerMessage(ClientGameMessages.clientLeavingMSg, EP2PSend.k_EP2PSendReliable);
            CloseServerConnection();
        }
        serverID = CombinedID.CreateInvalidID();
    }

    // GameStarting: [128][server id][8 slots], to every client, pending ones included.
    public void BroadcastGameStaringMessageToClients()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((byte)ServerGameMessages.ServerMessageList.GameStarting);
            serverID.Serialize(writer);
            AppMain.gApp.NetworkP2P.ConnectionData.WriteClientConnectionData(writer);
            BroadcastMessageToClients(stream.ToArray(), true, EP2PSend.k_EP2PSendReliable);
        }
    }

    // Replays are played back through SteamManager (StartReplayFilePlayback); this transport only
    // records the games it carries.
    public bool PlayingBackReplayFile()
    {
        return false;
    }

    public byte[] ReadPlayback()
    {
        return replayFile.ReadPlayback(Time.unscaledTime);
    }

    public void WriteToReplayFile(byte[] data)
    {
        if (GetLobbySettings().WantReplayFile)
            replayFile.Write(data, Time.unscaledTime);
    }

    public void SetServer(CombinedID newServerID)
    {
        serverID = newServerID;
    }

    public CombinedID GetServerID()
    {
        return serverID;
    }

    // The stand-alone server runs at the configured address (ServerAddress), on the port SetServer
    // was given.
    public CombinedID GetStandAloneServerID()
    {
        return serverID.ValidIP() ? new CombinedID(ServerAddress, serverID.port) : serverID;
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
            // the player's own choices (handicap, team) were made in the Steam lobby
            if (AppMain.gApp.SteamManager != null)
            {
                lobbyMemberSettings.CopyValues(AppMain.gApp.SteamManager.lobbyMemberSettings);
            }
        }
        return lobbyMemberSettings;
    }
}
