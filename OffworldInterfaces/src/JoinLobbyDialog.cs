
/*
 * Draws an immediate-mode Unity GUI prompt that asks whether to join a friend's Steam lobby. The
 * static fields act as shared state between frames. OnGUI draws the prompt only while
 * displayDialog is set, a SteamManager exists, and both friendID and lobbyID are valid.
 */
using Steamworks;

using UnityEngine;


public class JoinLobbyDialog
{
    public static bool displayDialog = false;
    public static CSteamID friendID = default( CSteamID );
    public static CSteamID lobbyID = default( CSteamID );
    public static void  OnGUI()
    {
        if( displayDialog && AppMain.gApp.SteamManager != null && friendID.IsValid() && lobbyID.IsValid() )
        {
            var friendName = AppMain.gApp.SteamManager.GetPlayersName(friendID);

            // The 500 by 200 box is centred on the screen, and the label and buttons are offset
            // from the same centre, so the layout stays centred at any resolution.
            GUI.Box(new Rect((Screen.width * 0.5f) - 250f, (Screen.height * 0.5f) - (100f), (500f), 200f), new GUIContent(string.Empty));
            GUI.Label(new Rect((Screen.width * 0.5f) - 230f, (Screen.height * 0.5f) - (80f), 500f, 200f), new GUIContent("Would you like to join " + friendName + "'s game?"));

            if( GUI.Button(new Rect((Screen.width * 0.5f) - 230f, (Screen.height * 0.5f) + (80f), (100f), (20f)), "Yes") )
            {
                // Before joining, the local member settings are reset to the default handicap and
                // team -1 and marked dirty.
                AppMain.gApp.SteamManager.lobbyMemberSettings.Handicap = (sbyte)AppMain.gApp.infos().Globals.DEFAULT_HANDICAP;
                AppMain.gApp.SteamManager.lobbyMemberSettings.TeamNumber = -1;
                AppMain.gApp.SteamManager.lobbyMemberSettings.IsDirty = true;
                AppMain.gApp.SteamManager.JoinLobby(lobbyID);
                displayDialog = false;
            }

            if (GUI.Button(new Rect((Screen.width * 0.5f) + 130f, (Screen.height * 0.5f) + (80f), (100f), (20f)), "No"))
            {
                displayDialog = false;
            }
        }
    }
}
