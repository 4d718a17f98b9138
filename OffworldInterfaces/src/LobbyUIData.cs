/*
 * Holds the data for the lobby browser screen: one struct per listed lobby, a list struct wrapping
 * those entries with a label, action and state, and the screen's title, version and button data.
 * The set methods of UILobbyList assign fields on the struct they are called on and return a copy
 * of it. Callers working on a copy therefore have to store the returned value to keep the change.
 */
using System.Collections.Generic;
using LansaNix.Binding;

/// <summary>
/// Structs bound to LansaNix for the lobby browser. They are copied by value, but the lobbies
/// list inside is shared by reference.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct LobbyEntryData
{
    public string name;
    public string actionInfo;
    public int maxPlayers;
    public int numPlayersInLobby;
    public int averagePingTime;
    public string lobbyType;

    public LobbyEntryData(string name, string actionInfo, int maxPlayers, int numPlayersInLobby, int averagePingTime, string lobbyType)
    {
        this.name = name;
        this.actionInfo = actionInfo;
        this.maxPlayers = maxPlayers;
        this.numPlayersInLobby = numPlayersInLobby;
        this.averagePingTime = averagePingTime;
        this.lobbyType = lobbyType;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UILobbyList
{
    public string label;
    public List<LobbyEntryData> lobbies;
    public string actionInfo;
    public string state;

    public UILobbyList(string label, List<LobbyEntryData> lobbies, string actionInfo, string state)
    {
        this.label = label;
        this.lobbies = lobbies;
        this.actionInfo = actionInfo;
        this.state = state;
    }

    public UILobbyList set(string label, List<LobbyEntryData> lobbies, string actionInfo, string state)
    {
        this.label = label;
        this.lobbies = lobbies;
        this.actionInfo = actionInfo;
        this.state = state;
        return this;
    }

    /// <summary>
    /// Replaces only the list reference; label, actionInfo and state keep their values.
    /// </summary>
    public UILobbyList set(List<LobbyEntryData> lobbies)
    {
        this.lobbies = lobbies;
        return this;
    }

    // Replaces a single entry when the index is within range.
    public UILobbyList set(LobbyEntryData lobby, int index)
    {
        // The entry is written into the shared list, so every copy holding that list sees it. An
        // index outside 0 to Count - 1, such as -1 or Count, changes nothing, and lobbies must not
        // be null because Count is read.
        if (index >= 0 && index < lobbies.Count)
        {
            lobbies[index] = lobby;
        }
        return this;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct FindCreateLobbyScreenUIData
{
    public string title;
    public string rendererName;
    public string version;
    public UIButton buttonRefreshList;
    public UIButton buttonJoin;
    public UIButton buttonObserve;
    public UIButton buttonCreate;
    public UIButton buttonBack;

    public FindCreateLobbyScreenUIData(string title, string rendererName, string version, UIButton buttonRefreshList, UIButton buttonJoin, UIButton buttonObserve, UIButton buttonCreate, UIButton buttonBack)
    {
        this.title = title;
        this.rendererName = rendererName;
        this.version = version;
        this.buttonRefreshList = buttonRefreshList;
        this.buttonJoin = buttonJoin;
        this.buttonObserve = buttonObserve;
        this.buttonCreate = buttonCreate;
        this.buttonBack = buttonBack;
    }
}
