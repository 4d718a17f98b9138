/*
 * Keeps the connection state for eight fixed player slots in a networked match and answers queries
 * about them. A slot's handicap of -2 marks an observer throughout. "active" means the slot holds
 * a connected member, and "pending" means that member is not yet confirmed. The lobby setup
 * methods fill the slots, then SetClientNotPending or MarkActiveAsNotPending confirm members. On
 * the server, the timeout methods compare Time.unscaledTime with each slot's tickCountLastData and
 * deactivate members silent for 20 seconds. Most list queries are lazy iterators that filter the
 * slots only when enumerated, and they yield boxed values through the non-generic IEnumerable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MConnectionData 
{
    /// <summary>
    /// Seconds, since it is compared with differences of Time.unscaledTime, which keeps running
    /// while game time is paused or scaled.
    /// </summary>
    const float CLIENT_TIME_OUT_PERIOD = 20.0f;

    /// <summary>
    /// Returned by GetFailOverPlayerID when no slot qualifies, so callers must check validity
    /// rather than null.
    /// </summary>
    CombinedID invalidID = CombinedID.CreateInvalidID();

    /// <summary>
    /// The array is created by the field initializer before this body runs; every other method
    /// assumes all eight elements are non-null objects.
    /// </summary>
    public MConnectionData()
    {
        sbyte DefaultHandicap = (sbyte)AppMain.gApp.infos().Globals.DEFAULT_HANDICAP;

        for (int i = 0; i < 8; i++)
        {
            mClientConnectionData[i] = new ClientConnectionData();
            mClientConnectionData[i].handicap = DefaultHandicap;
        }

    }

    /// <summary>
    /// Returns false only if some active slot is still pending; inactive slots are ignored, so with
    /// no active slots the result is true.
    /// </summary>
    public bool IsEveryoneReady()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if (client.active && client.pending)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Counts active non-observer slots whether pending or confirmed; NumActivePlayers below adds
    /// the confirmed requirement.
    /// </summary>
    public int NumActiveOrPendingPlayers
    {
        get
        {
            int numPlayers = 0;
            foreach (ClientConnectionData client in mClientConnectionData)
            {
                if (client.active && (client.handicap != -2)) //Not observer
                {
                    numPlayers++;
                }
            }

            return numPlayers;
        }
    }

    public int NumActivePlayers
    {
        get
        {
            int numPlayers = 0;
            foreach (ClientConnectionData client in mClientConnectionData)
            {
                if (client.active && !client.pending && (client.handicap != -2)) //Not observer
                {
                    numPlayers++;
                }
            }

            return numPlayers;
        }
    }

    public int NumActiveObservers
    {
        get
        {
            int numPlayers = 0;
            foreach (ClientConnectionData client in mClientConnectionData)
            {
                if (client.active && !client.pending && (client.handicap == -2)) //Observer
                {
                    numPlayers++;
                }
            }

            return numPlayers;
        }
    }

    /// <summary>
    /// Yields the slot objects themselves, so a caller changing a yielded object changes this
    /// class's state.
    /// </summary>
    IEnumerable GetActiveClients()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active)
            {
                yield return client;
            }
        }
    }

    /// <summary>
    /// Each read returns a new lazy iterator, so the filter reflects the slots at enumeration time,
    /// not at the time of the call.
    /// </summary>
    public IEnumerable ActiveClients
    {
        get
        {
            return GetActiveClients();
        }
    }

    IEnumerable GetActiveReadyClientNames()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active && !client.pending)
            {
                yield return client.clientName;
            }
        }
    }

    public IEnumerable ActiveReadyClientNames
    {
        get
        {
            return GetActiveReadyClientNames();
        }
    }

    /// <summary>
    /// ActivePlayerHandicap, ActivePlayerGender and ActivePlayerTeamNumber use this same filter and
    /// slot order, so the nth item of each describes the same slot as the nth name here.
    /// </summary>
    IEnumerable GetActiveReadyPlayerNames()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active && !client.pending && client.handicap != -2)
            {
                yield return client.clientName;
            }
        }
    }

    public IEnumerable ActiveReadyPlayerNames
    {
        get
        {
            return GetActiveReadyPlayerNames();
        }
    }

    IEnumerable GetActiveReadyObserversName()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active && !client.pending && client.handicap == -2)
            {
                yield return client.clientName;
            }
        }
    }

    public IEnumerable ActiveReadyObserverNames
    {
        get
        {
            return GetActiveReadyObserversName();
        }
    }

    //It can take a while between the "ready" message arriving and the game starting, or for some network congestion errors.
    //This is called just before the game starts to make sure no pending people get left behind at the gamemode screen.
    public void MarkActiveAsNotPending()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active)
            {
                // Afterwards IsEveryoneReady returns true and NumActivePlayers equals
                // NumActiveOrPendingPlayers.
                client.pending = false;
            }
        }
    }

    /// <summary>
    /// Picks the first confirmed active slot in index order whose ID differs from the current
    /// server. Observers are not excluded. Example: slot 0 is the server, slot 1 is pending and
    /// slot 2 is confirmed, so slot 2's ID is returned.
    /// </summary>
    public CombinedID GetFailOverPlayerID(CombinedID ServerID)
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active && !client.pending)
            {
                if(client.playerID != ServerID)
                {
                    return client.playerID;
                }
            }
        }

        return invalidID;
    }

    /// <summary>
    /// Indices outside 0..7 give NONE. Otherwise the stored sbyte is cast directly, so observer
    /// slots give the enum member numbered -2, and inactive slots still report their last stored
    /// value.
    /// </summary>
    public OffworldInterfaces.HandicapType GetPlayersHandicap(int playerIndex)
    {
        if (playerIndex < 0 || playerIndex > 7)
        {
            return OffworldInterfaces.HandicapType.NONE;
        }
        return (OffworldInterfaces.HandicapType)mClientConnectionData[playerIndex].handicap;
    }

    /// <summary>
    /// Out-of-range indices give an empty string; an inactive slot returns whatever name it last
    /// held.
    /// </summary>
    public string GetPlayersNameFromIndex(int playerIndex)
    {
        if (playerIndex < 0 || playerIndex > 7)
        {
            return string.Empty;
        }
        return mClientConnectionData[playerIndex].clientName;
    }

    /// <summary>
    /// Includes observers, so -2 values appear here; ActivePlayerHandicap below leaves them out.
    /// </summary>
    IEnumerable GetActiveClientHandicap()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active && !client.pending)
            {
                yield return client.handicap;
            }
        }
    }

    public IEnumerable ActiveClientHandicap
    {
        get
        {
            return GetActiveClientHandicap();
        }
    }

    IEnumerable GetActivePlayerHandicap()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active && !client.pending && client.handicap != -2)
            {
                yield return client.handicap;
            }
        }
    }

    public IEnumerable ActivePlayerHandicap
    {
        get
        {
            return GetActivePlayerHandicap();
        }
    }

    IEnumerable GetActivePlayerGender()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active && !client.pending && client.handicap != -2)
            {
                yield return client.gender;
            }
        }
    }

    public IEnumerable ActivePlayerGender
    {
        get
        {
            return GetActivePlayerGender();
        }
    }

    /// <summary>
    /// Same range rule as GetPlayersHandicap; the raw teamNumber is cast, so -1 becomes the enum
    /// member numbered -1.
    /// </summary>
    public OffworldInterfaces.TeamType GetPlayersTeam(int playerIndex)
    {
        if (playerIndex < 0 || playerIndex > 7)
        {
            return OffworldInterfaces.TeamType.NONE;
        }
        return (OffworldInterfaces.TeamType)mClientConnectionData[playerIndex].teamNumber;
    }

    IEnumerable GetActivePlayerTeamNumber()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active && !client.pending && client.handicap != -2)
            {
                yield return client.teamNumber;
            }
        }
    }

    public IEnumerable ActivePlayerTeamNumber
    {
        get
        {
            return GetActivePlayerTeamNumber();
        }
    }

    /// <summary>
    /// Selects slots that are not active, not ready, still pending and have a team, which is how
    /// this filter tells AI slots apart from connected members.
    /// </summary>
    IEnumerable GetAIPlayerTeamNumber()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && !client.active && !client.ready && client.pending && client.teamNumber != -1) //-1 means no team
            {
                yield return client.teamNumber;
            }
        }
    }

    public IEnumerable AIPlayerTeamNumber
    {
        get
        {
            return GetAIPlayerTeamNumber();
        }
    }

    /// <summary>
    /// Names of members that are connected but not yet confirmed, the same set that makes
    /// IsEveryoneReady false.
    /// </summary>
    IEnumerable GetActivePendingClients()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active && client.pending)
            {
                yield return client.clientName;
            }
        }
    }

    public IEnumerable ActivePendingClients
    {
        get
        {
            return GetActivePendingClients();
        }
    }

    public void SetClientNotPending(CombinedID id)
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if ((mClientConnectionData != null) && client.active)
            {
                // The stored slot's ID decides the comparison: a valid Steam ID is matched by
                // Steam ID, otherwise a valid IP is matched by address and port. Only the first
                // match is confirmed; an unknown ID changes nothing.
                if ((client.playerID.ValidSteamID() && client.playerID.steamID == id.steamID) ||
                    (client.playerID.ValidIP() && client.playerID.IPaddress == id.IPaddress && client.playerID.port == id.port))
                {
                    client.pending = false;
                    break;
                }
            }
        }
    }

    //Deactivates every client (other than the server) that has timed out and returns their indices.
    public IEnumerable GetClientThatHaveTimedOut(CombinedID serverID)
    {
        // Deactivation happens as the caller enumerates. If the result is never enumerated, no
        // slot is touched; if enumeration stops early, later slots are left as they were.
        if (mClientConnectionData != null)
        {
            float currentTime = Time.unscaledTime;
            for (int i = 0; i < mClientConnectionData.Length; i++)
            {
                if (mClientConnectionData[i].playerID == serverID || !mClientConnectionData[i].active)
                    continue;

                // Example: last data at 100.0 s and current time 120.0 s gives a delta of 20,
                // which is at least the period, so the slot times out.
                float deltaTime = currentTime - mClientConnectionData[i].tickCountLastData;
                if (deltaTime >= MConnectionData.CLIENT_TIME_OUT_PERIOD)
                {
                    Debug.Log("Client timed out: " + mClientConnectionData[i].clientName);
                    mClientConnectionData[i].active = false;

                    // Yields the slot index boxed as an int.
                    yield return i;
                }
            }
        }
    }

    /// <summary>
    /// Enumerating a second result only yields slots not already deactivated by the first, since
    /// those are skipped as inactive.
    /// </summary>
    public IEnumerable TimedOutClients(CombinedID serverID)
    {
        return GetClientThatHaveTimedOut(serverID);
    }

    public void SwitchCurrentServerToAI(CombinedID serverID)
    {
        if (mClientConnectionData != null)
        {
            for (int i = 0; i < mClientConnectionData.Length; i++)
            {
                // Only the first slot holding the server's ID is handled. An observer slot is just
                // deactivated; a player slot is also conceded in the running game, using the slot
                // index as the PlayerType.
                if (mClientConnectionData[i].playerID == serverID)
                {
                    mClientConnectionData[i].active = false;
                    if (mClientConnectionData[i].handicap == -2)
                    {
                        return;
                    }

                    OffworldInterfaces.IGameServer gameServer = AppMain.gApp.gameServer();
                    if (gameServer != null)
                    {
                        gameServer.playerServer((OffworldInterfaces.PlayerType)i).makeConcede();
                    }
                    return;
                }
            }
        }
    }

    //We dont want to get rid of all the info about the player, just set them as not active.
    public void DeactivateServer(CombinedID serverID)
    {
        if (mClientConnectionData != null)
        {
            for (int i = 0; i < mClientConnectionData.Length; i++)
            {
                // Stops at the first match. Because the rest of the slot is kept, FindPlayerIndex
                // and FindClientsIndex can still locate it afterwards.
                if (mClientConnectionData[i].playerID == serverID)
                {
                    mClientConnectionData[i].active = false;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Compares the whole CombinedID with ==. It ignores the active flag, so deactivated slots are
    /// found too. Returns -1 when there is no match. FindClientsIndex below works the same way.
    /// </summary>
    public int FindPlayerIndex(CombinedID myID)
    {
        for (int i = 0; i < mClientConnectionData.Length; i++)
        {
            if (mClientConnectionData[i].playerID == myID)
            {
                return i;
            }
        }

        return -1;
    }


    //Looks over clients connection data and checks they havent missed their timing period.
    //Called by the server.
    public void CheckForTimedOutClients(CombinedID serverID)
    {
        // Uses the same timeout rule as GetClientThatHaveTimedOut, but deactivates eagerly and
        // does not report which slots timed out.
        float currentTime = Time.unscaledTime;
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if (client.playerID == serverID || !client.active) 
                continue;

            float deltaTime = currentTime - client.tickCountLastData;
            if (deltaTime >= CLIENT_TIME_OUT_PERIOD)
            {
                Debug.Log("Client timed out: " + client.clientName);
                client.active = false;
            }
        }
    }

    /// <summary>
    /// Only active slots are searched, using the same Steam ID or IP-and-port matching as
    /// SetClientNotPending; returns null when none matches.
    /// </summary>
    public ClientConnectionData FindClientConnectionData(CombinedID clientsID)
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if (client.active)
            {
                if ((client.playerID.ValidSteamID() && client.playerID.steamID == clientsID.steamID)
                    || (client.playerID.ValidIP() && client.playerID.IPaddress == clientsID.IPaddress && client.playerID.port == clientsID.port))
                {
                    return client;
                }
            }
        }

        return null;
    }

    public int FindClientsIndex(CombinedID clientsID)
    {
        for (int i = 0; i < mClientConnectionData.Length; i++)
        {
            if (mClientConnectionData[i].playerID == clientsID)
            {
                return i;
            }
        }

        return -1;
    }

    //Called by the server when everyone has hit the wait comp, so we dont have a fail over on the actual wait screen
    public void ResetClientConnectionDataTimeouts()
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            // Every slot is stamped, including inactive ones and the server, so all members get a
            // full new timeout period from this moment.
            client.tickCountLastData = Time.unscaledTime;
        }
    }

    public void SetClientsConnectionDataToTimeout(CombinedID clientID)
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            if (client.playerID == clientID)
            {
                // Moves the last-data time back exactly one period, so the next check sees a delta
                // of at least 20 and deactivates the slot. Only the first matching slot is
                // changed.
                client.tickCountLastData = Time.unscaledTime - CLIENT_TIME_OUT_PERIOD;
                return;
            }
        }
    }

    public void WriteClientConnectionData(System.IO.BinaryWriter writer)
    {
        // Slots are written in index order 0..7; ReadClientConnectionData reads them back in the
        // same order, so both sides must use the same slot layout.
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            client.Serialize(writer);
        }
    }

    public void ReadClientConnectionData(System.IO.BinaryReader reader)
    {
        foreach (ClientConnectionData client in mClientConnectionData)
        {
            client.Deserialize(reader);
        }
    }

    public void FillInConnectionDataFromLobby(MLobbyEntry lobbySettings, List<MLobbyMember> lobbyMembers,
        List<sbyte> AIplayersTeam, List<sbyte> AIplayersHandicap)
    {
        // Members are split by handicap: players go first, AI slots next up to MaxPlayers minus
        // the observer count, then observers, and any remaining slots are cleared. Example:
        // MaxPlayers 6, two players and one observer with AI wanted gives numberOfPlayers 5, so
        // slots 0–1 hold players, 2–4 AI, 5 the observer, and 6–7 are cleared.
        List<MLobbyMember> lobbyPlayers = lobbyMembers.Where(m => m.Handicap != -2).ToList();
        List<MLobbyMember> lobbyObservers = lobbyMembers.Where(m => m.Handicap == -2).ToList();

        int currentObserverNumber = 0;
        int numberOfPlayers = lobbySettings.MaxPlayers;
        if(lobbyObservers != null)
        {
            numberOfPlayers -= lobbyObservers.Count;
        }


        for (int i = 0; i < 8; i++)
        {
            if (lobbyPlayers != null && i < lobbyPlayers.Count)
            {
                mClientConnectionData[i].active = true;
                mClientConnectionData[i].playerID = lobbyPlayers[i].PlayerID;
                mClientConnectionData[i].gender = lobbyPlayers[i].Gender;
                // Every member except the server starts pending until confirmed by
                // SetClientNotPending or MarkActiveAsNotPending.
                mClientConnectionData[i].pending = !AppMain.gApp.NetworkP2P.IsServerID(mClientConnectionData[i].playerID);
                mClientConnectionData[i].handicap = lobbyPlayers[i].Handicap;
                mClientConnectionData[i].teamNumber = lobbyPlayers[i].TeamNumber;
                if (lobbyPlayers[i].Name != null && lobbyPlayers[i].Name != string.Empty)
                {
                    mClientConnectionData[i].clientName = lobbyPlayers[i].Name;
                }
                else
                {
                    Debug.Log("FillInConnectionDataFromLobby: Invalid player Steam ID for lobby player");
                    mClientConnectionData[i].clientName = TextHelpers.TEXT("TEXT_GAME_NAME_UNKNOWN");
                }
                // A fresh timestamp keeps a newly filled slot from counting as timed out on the
                // next check.
                mClientConnectionData[i].tickCountLastData = Time.unscaledTime;
            }
            else if (lobbySettings.WantAIplayers && i < numberOfPlayers)
            {
                mClientConnectionData[i].ClearData();
                // Converts the slot index into a position among AI slots. Example: with two lobby
                // players, slot 3 becomes AI index 1 and reads entry 1 of the saved team and
                // handicap lists.
                int thisPlayersID = i;
                if (lobbyPlayers != null)
                {
                    thisPlayersID -= lobbyPlayers.Count;
                }
                if (AIplayersTeam != null && thisPlayersID < AIplayersTeam.Count)
                {
                    //in the server game we can save the randomize the teams, so lets load them back in
                    mClientConnectionData[i].teamNumber = AIplayersTeam[thisPlayersID];
                }
                else
                {
                    // Assign the lowest team number that nobody is using yet
                    sbyte i2;
                    // Scans all eight slots, including cleared ones and those still to be filled,
                    // for each candidate team number. Example: if teams 0 and 1 are already used,
                    // team 2 is taken.
                    for (i2 = 0; i2 < System.SByte.MaxValue; ++i2)
                    {
                        if(!mClientConnectionData.Any(c => c.teamNumber == i2))
                        {
                            mClientConnectionData[i].teamNumber = i2;
                            break;
                        }
                    }
                }
                if(AIplayersHandicap != null && thisPlayersID < AIplayersHandicap.Count)
                {
                    mClientConnectionData[i].handicap = AIplayersHandicap[thisPlayersID];
                }
                else
                {
                    // Used when the saved handicap list is missing or shorter than the number of
                    // AI slots.
                    mClientConnectionData[i].handicap = (sbyte)AppMain.gApp.infos().Globals.DEFAULT_HANDICAP;
                }
            }
            else if (lobbyObservers != null && currentObserverNumber < lobbyObservers.Count)
            {
                mClientConnectionData[i].active = true;
                mClientConnectionData[i].playerID = lobbyObservers[currentObserverNumber].PlayerID;
                mClientConnectionData[i].gender = lobbyObservers[currentObserverNumber].Gender;
                mClientConnectionData[i].pending = !AppMain.gApp.NetworkP2P.IsServerID(mClientConnectionData[i].playerID);
                mClientConnectionData[i].handicap = lobbyObservers[currentObserverNumber].Handicap;
                mClientConnectionData[i].teamNumber = lobbyObservers[currentObserverNumber].TeamNumber;
                if (lobbyObservers[currentObserverNumber].Name != null && lobbyObservers[currentObserverNumber].Name != string.Empty)
                {
                    mClientConnectionData[i].clientName = lobbyObservers[currentObserverNumber].Name;
                }
                else
                {
                    Debug.Log("FillInConnectionDataFromLobby: Invalid observer Steam ID for lobby player");
                    mClientConnectionData[i].clientName = TextHelpers.TEXT("TEXT_GAME_NAME_UNKNOWN");
                }
                mClientConnectionData[i].tickCountLastData = Time.unscaledTime;
                // Observers have their own counter because they fill the slots after the players
                // and AI, not from the start of their list.
                currentObserverNumber++;
            }
            else
            {
                mClientConnectionData[i].ClearData();
            }
        }
    }

    public void SetupSinglePlayerGame(MLobbyMember lobbyMemberSettings, MLobbyEntry lobbySettings)
    {
        // Makes the local machine the server first, so the ID and name read below refer to it.
        AppMain.gApp.NetworkP2P.SetMeAsServer();

        for (int i = 0; i < 8; i++)
        {
            mClientConnectionData[i].ClearData();
        }

        int myIndex = 0;

        if (lobbyMemberSettings.Handicap == -2)
        {
            // An observer takes the last slot within MaxPlayers, clamped to 0. Example: MaxPlayers
            // 4 places the observer in slot 3 and leaves slots 0–2 for AI.
            myIndex = lobbySettings.MaxPlayers - 1;
            if (myIndex < 0)
            {
                myIndex = 0;
            }
        }

        mClientConnectionData[myIndex].active = true;
        mClientConnectionData[myIndex].ready = true;
        mClientConnectionData[myIndex].playerID = AppMain.gApp.NetworkP2P.GetMyID();
        mClientConnectionData[myIndex].gender = (sbyte)AppMain.gApp.GameOptions.playerGender;
        mClientConnectionData[myIndex].handicap = lobbyMemberSettings.Handicap;
        
        //In singleplayer games, this user starts on team 0 if no team was chosen.
        if(lobbyMemberSettings.TeamNumber == -1)
        {
            // Writes back into the passed lobby member, so the caller also sees team 0 afterwards.
            lobbyMemberSettings.TeamNumber = 0;
        }
        mClientConnectionData[myIndex].teamNumber = lobbyMemberSettings.TeamNumber;
        mClientConnectionData[myIndex].pending = false;
        mClientConnectionData[myIndex].clientName = AppMain.gApp.NetworkP2P.GetMyName();
        mClientConnectionData[myIndex].tickCountLastData = Time.unscaledTime;

        sbyte DefaultHandicap = (sbyte)AppMain.gApp.infos().Globals.DEFAULT_HANDICAP;

        if (lobbySettings.WantAIplayers == true)
        {
            // The AI loop skips the local player's slot (0, or the last one for an observer). It
            // only assigns a team equal to the slot index and the default handicap, and these
            // slots stay inactive.
            for (int lastIndex = (lobbySettings.MaxPlayers - 1), i = 0; i <= lastIndex; i++)
            {
                if (i == myIndex)
                {
                    continue;
                }
                //We dont want to set the observrers to active incase the server wants to join the game later.
                mClientConnectionData[i].teamNumber = (sbyte)i;
                // The loop leaves these slots' active flag as ClearData set it and only fills in
                // the team and handicap.
                mClientConnectionData[i].handicap = DefaultHandicap;
            }
        }
    }

	/// <summary>
	/// The array is fixed at eight entries, and a slot's index is also used as its player number,
	/// as in SwitchCurrentServerToAI.
	/// </summary>
	private ClientConnectionData[] mClientConnectionData = new ClientConnectionData[8];
}
