using UnityEngine;

/// <summary>
/// One player row of the skirmish setup screen: the player's name and a team dropdown created
/// into teamContainer.
/// </summary>
public class UISkirmishPlayerListing : MonoBehaviour
{
    public IxretecText textPlayerName;
    public GameObject teamContainer;

    DropdownControl dropdownTeam;

    public void SetPlayerName(string playerName)
    {
        if (textPlayerName != null)
        {
            textPlayerName.text = playerName;
        }
    }

    public void SetTeamDropdown(DropdownControl dropdown)
    {
        dropdownTeam = dropdown;
    }

    public void SetTeamDropdownSelection(int index)
    {
        if (dropdownTeam != null)
        {
            dropdownTeam.changeOption(index);
        }
    }
}
