/*
 * Holds the Unity UI text fields for one row of a lobby list and fills them from the lobby's name,
 * player count and ping.
 */
using UnityEngine;
using UnityEngine.UI;

public class FindLobbyListing : MonoBehaviour
{
    public Text serverNameText;
    public Text serverPlayersText;
    public Text serverPingText;
    public ToggleControl toggleControl;
    public GuiActionInfo actionInfo;

    public FindLobbyListing()
    {
    }

    public void SetText(string strServerName, int iNumPlayers, int iMaxPlayers, string strPing)
    {
        serverNameText.text = strServerName;
        // The count shows as current over maximum, so 3 and 8 give "3 / 8".
        serverPlayersText.text = iNumPlayers.ToString() + " / " + iMaxPlayers.ToString();
        serverPingText.text = strPing;
    }
}
