/*
 * Receives Steam lobby and friend events: chat messages and updates, lobby creation, the result of
 * entering, lobby lists, data updates, join requests, invites and persona changes.
 */
using System.Collections.Generic;
using Steamworks;


public interface MSteamLobbyListener {
    void OnLobbyChatMessage(MLobbyChatMessage message);
    void OnLobbyChatUpdate(MLobbyChatUpdate lobbyChatUpdate);
    void OnLobbyCreated();
    void OnLobbyEntered(bool result);
    void OnGetLobbyList(List<MLobbyEntry> lobbyList);
    void OnLobbyDataUpdate(LobbyDataUpdate_t result);
    void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t request);
    void OnFriendLobbyInvite(LobbyInvite_t request);
    void OnPersonaStateChanged(PersonaStateChange_t stateChange);
}
