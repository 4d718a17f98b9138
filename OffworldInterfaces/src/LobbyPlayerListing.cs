/*
 * Shows one player slot in the lobby list and opens a context menu when the slot is clicked. The
 * setters fill the name, ready status, team and difficulty texts or dropdowns. OnPointerClick
 * picks the menu: an invite option on an empty slot, or a kick option for the lobby owner on
 * another human player's slot. Menu choices go back through listener.onContextMenuSelected, so
 * listener must be set before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Collections.Generic;

using OffworldInterfaces;

public class LobbyPlayerListing : MonoBehaviour, IPointerClickHandler
{
    [HideInInspector]
    public LobbyScreenListener listener;

    public Image imageSteamAvatar;
    public Image imageStatusIcon;
    public Image imageStatusIcon2;
    public IxretecText textPlayerName;
    public IxretecText textReadyStatus;
    public IxretecText textTeam;
    public IxretecText textDifficulty;
    public DropdownControl dropdownTeam;
    public DropdownControl dropdownDifficulty;

    /// <summary>
    /// Starts true, and the click menu treats the slot as empty until it is cleared.
    /// </summary>
    public bool isEmpty = true;

    public bool isReady;
    public bool isAI;

    private ulong steamID;
    public ulong SteamID
    {
        get
        {
            return this.steamID;
        }
        set
        {
            this.steamID = value;
        }
    }
	
	// Assign player name and ready state for the info column.
    public void SetPlayerInfo(string playerName, string readyStatus)
    {
        SetPlayerName(playerName);
        SetReadyStatus(readyStatus);
    }

    // Assign player name, ready state, team, and difficulty for the two columns.
    public void SetPlayerInfo(string strPlayerName, string strReadyStatus, string strTeam, string strDifficulty)
    {
        SetPlayerInfo(strPlayerName, strReadyStatus);
        SetTeamText(strTeam);
        SetDifficultyText(strDifficulty);
    }

    // For setting up the local player's lobby panel.
    // Name and ready state are fixed, so no dropdowns are displayed.
    public void SetCurrentPlayerInfo(string strPlayerName, string strReadyStatus)
    {
        SetPlayerInfo(strPlayerName, strReadyStatus);
        textTeam.gameObject.SetActive(false);
        textDifficulty.gameObject.SetActive(false);
    }

    // Assign player name.
    public void SetPlayerName(string label)
    {
        // Each text setter returns quietly when its text field is unassigned, so a listing can
        // leave out any column.
        if (textPlayerName == null)
        {
            return;
        }

        textPlayerName.text = label;
    }

    // Set read state of the player.
    public void SetReadyStatus(string label)
    {
        if (textReadyStatus == null)
        {
            return;
        }
        
        textReadyStatus.text = label;
    }

    // Sets the team dropdown index.
    public void SetTeamDropdownSelection(int index)
    {
        // Unlike the text setters this has no null check, so dropdownTeam must be assigned; the
        // same holds for dropdownDifficulty below.
        dropdownTeam.changeOption(index);
    }

    // Assign player team.
    public void SetTeamText(string label)
    {
        if (textTeam == null)
        {
            return;
        }

        textTeam.text = label;
    }

    // Sets the difficulty dropdown index.
    public void SetDifficultyDropdownSelection(int index)
    {
        dropdownDifficulty.changeOption(index);
    }

    // Assign player difficulty.
    public void SetDifficultyText(string label)
    {
        if (textDifficulty == null)
        {
            return;
        }

        textDifficulty.text = label;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Any click on an empty slot offers the invite option. A filled slot gets a menu only when
        // the local player owns the lobby, the slot is not an AI and its ID differs from the local
        // Steam ID, so owners cannot kick themselves. The kick action carries the slot's ID in its
        // first data field.
        if (isEmpty)
        {
            List<DropdownOption> list = new List<DropdownOption>();
            list.Add(new DropdownOption(IxretecEventHandler.TEXT("TEXT_LOBBYSCREEN_CONTEXT_MENU_INVITE_FRIENDS"), new GuiActionInfo((int)LobbyScreenListener.LobbyUIItem.INVITE_FRIENDS, 0, 0)));

            createContextMenu(eventData.position, list);
        }
        else if (listener.isLobbyOwner && !isAI)
        {
            if (steamID != AppMain.gApp.SteamManager.GetSteamID.m_SteamID)
            {
                List<DropdownOption> list = new List<DropdownOption>();
                list.Add(new DropdownOption(IxretecEventHandler.TEXT("TEXT_LOBBYSCREEN_CONTEXT_MENU_KICK"), new GuiActionInfo((int)LobbyScreenListener.LobbyUIItem.KICK, (int)steamID, 0)));

                createContextMenu(eventData.position, list);
            }
        }
    }


    private void createContextMenu(Vector2 pointerPosition, List<DropdownOption> options)
    {
        // hide the current context menu if it is for another item
        DropdownList previousList = DropdownList.getDropdownList();
        // One shared dropdown list is reused; it is hidden first when it was last opened for
        // another control.
        if (previousList.getSourceControl() != this)
        {
            previousList.setActive(false, true);
        }

        Camera worldCamera = listener.getCamera();
        previousList.setCamera(worldCamera);

        RectTransform rectTransform = GetComponent<RectTransform>();

        Vector3 controlWorldPos = rectTransform.position;
        Vector3 controlCameraPos = worldCamera.transform.position;
        Vector3 controlCameraDir = (controlWorldPos - controlCameraPos);

        Vector3 cameraForward = worldCamera.transform.forward;

        // Projecting the camera-to-slot vector on the camera's forward axis gives the slot's
        // depth, so the pointer position converts to a world point at that depth. With the camera
        // at the origin facing +z and the slot at (2, 0, 10), the depth is 10.
        float cameraToControlDist = Vector3.Dot(controlCameraDir, cameraForward);
        Vector3 ss = listener.getCamera().ScreenToWorldPoint(new Vector3(pointerPosition.x, pointerPosition.y, cameraToControlDist));

        previousList.setInfo(ss, listener.onContextMenuSelected, options, -1, null, null);
        previousList.setActive(true, true);
        
        return;
    }
}
