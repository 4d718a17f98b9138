/*
 * Receives Steam leaderboard entries, found boards and received stats.
 */
using System.Collections.Generic;

using Steamworks;


public interface MLeaderboardListener {
    void OnDownloadLeaderBoardEntries(List<CSteamID> players);
    void OnFindLeaderBoard(SteamLeaderboard_t value);
    void OnStatsReceived();
}
