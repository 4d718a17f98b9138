/*
 * build copies the friend list, then makes one unticked toggle per friend, and each toggle's data1
 * is that friend's index in the copy. The shared ToggleHandler maps that index back to a CSteamID
 * and adds it to or drops it from invitedPlayers. invitedPlayers is cleared on each build, so
 * ticks from an earlier build are lost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

/// <summary>
/// Lists friends with one checkbox each; invitedPlayers holds the ticked ones when the player
/// confirms.
/// </summary>
public class PopupLobbyInviteFriends : PopupDefault
{
    class ToggleHandler : IxretecEventHandlerAdapter
    {
        public PopupLobbyInviteFriends popup;

        public override void OnToggleChange(GuiActionInfo actionInfo, RectTransform rect, bool newValue)
        {
            CSteamID friend = popup.mFriends[actionInfo.data1];
            // Removing first and adding back only when ticked keeps each friend in the list at
            // most once, whichever way the box changes.
            popup.invitedPlayers.Remove(friend);
            if (newValue)
            {
                popup.invitedPlayers.Add(friend);
            }
        }
    }

    public List<CSteamID> invitedPlayers = new List<CSteamID>();

    List<CSteamID> mFriends = new List<CSteamID>();

    public void build(List<CSteamID> friends, Action onInvite, Action onCancel)
    {
        // Handlers look friends up by index in this copy, so the list the caller passed in can
        // change later without shifting those indices.
        mFriends = new List<CSteamID>(friends);
        invitedPlayers.Clear();
        ToggleHandler handler = new ToggleHandler { popup = this };
        GameObject list = (scrollableArea != null) ? scrollableArea : buttonGroup;
        for (int i = 0; i < mFriends.Count; i++)
        {
            string name = AppMain.gApp.SteamManager.GetPlayersName(mFriends[i]);
            IxretecUI.createToggleControl(handler, name, new GuiActionInfo(i), false, true, list);
        }
        addButton(IxretecUI.createTextButton(IxretecUI.ButtonType.NORMAL, TEXT("TEXT_GENERIC_OK"), buttonGroup, true), () => onInvite());
        addButton(IxretecUI.createTextButton(IxretecUI.ButtonType.NORMAL, TEXT("TEXT_OPTIONSSCREEN_CANCEL"), buttonGroup, true), () => onCancel());
        evaluateScrollbar = true;
    }
}
