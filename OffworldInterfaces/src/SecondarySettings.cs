/*
 * Holds the secondary game settings for single-player or multiplayer setup: one on/off flag per
 * game option, plus speed, resource minimum, resource presence and latitude. The options list is
 * indexed by each game option's miType, so Init, or the copy constructor, must size it before
 * Update or makeNormal write into it. makeNormal resets values to the defaults for the current
 * type, and isNormal reports whether every value matches them.
 */
using System.Collections.Generic;
using OffworldInterfaces;
using System.Linq;

public class SecondarySettings
{
    public enum SecondarySettingsType
    {
        SINGLE_PLAYER,
        MULTIPLAYER
    }

    /// <summary>
    /// Empty until Init or the copy constructor fills it; each entry is indexed by a game option's
    /// miType.
    /// </summary>
    public List<bool> options = new List<bool>();
    public SecondarySettingsType type;
    public GameSpeedType speed = GameSpeedType.NONE;
    public ResourceMinimumType resourceMin;
    public ResourcePresenceType resourcePresence;
    public LatitudeType latitude = LatitudeType.NONE;

    public SecondarySettings()
    {
    }

    public SecondarySettings(SecondarySettings previousSettings)
    {
        type = previousSettings.type;
        // A new list is made so later changes to this copy leave the source's flags untouched.
        options = new List<bool>(previousSettings.options);
        speed = previousSettings.speed;
        resourceMin = previousSettings.resourceMin;
        resourcePresence = previousSettings.resourcePresence;
        latitude = previousSettings.latitude;
    }

    public void Init(SecondarySettingsType type)
    {
        this.type = type;
        // One false entry per game option; for example, five options give five false flags.
        options = Enumerable.Repeat(false, AppMain.gApp.infos().gameOptions().Count()).ToList();
    }
    public void Update(MLobbyEntry lobbySettings)
    {
        speed = lobbySettings.GameSpeedIndex;
        resourceMin = lobbySettings.ResourceMinimum;
        resourcePresence = lobbySettings.ResourcePresence;
        latitude = lobbySettings.Latitude;

        // Copies each option's flag from the lobby by its miType; an miType at or beyond the list
        // size would throw.
        foreach (var option in AppMain.gApp.infos().gameOptions())
        {
            options[option.miType] = lobbySettings.GameOptions(option.miType);
        }
    }

    public void makeNormal()
    {
        foreach (InfoGameOption option in AppMain.gApp.infos().gameOptions())
        {
            // Priority options keep their current value on reset.
            if (option.mbPriorityOption)
            {
                continue;
            }

            // Multiplayer-only options are left unchanged unless this is a multiplayer settings
            // set.
            if (option.mbMultiPlayerOption && type != SecondarySettingsType.MULTIPLAYER)
            {
                continue;
            }

            options[option.miType] = (type == SecondarySettingsType.SINGLE_PLAYER ? option.mbDefaultValueSP : option.mbDefaultValueMP);
        }

        var zInfos = AppMain.gApp.infos();
        speed = zInfos.Globals.DEFAULT_GAMESPEED;

        resourceMin = zInfos.Globals.DEFAULT_RESOURCEMINIMUM;
        resourcePresence = zInfos.Globals.DEFAULT_RESOURCEPRESENCE;

        latitude = zInfos.latitudesNum();
    }
    public bool isNormal()
    {
        var zInfos = AppMain.gApp.infos();
        // Every option is compared here, including the priority and multiplayer-only ones that
        // makeNormal skips, so any of those that differs from its default makes this return false.
        foreach(var option in zInfos.gameOptions())
        {
            if( options[option.miType] != (type == SecondarySettingsType.SINGLE_PLAYER ? option.mbDefaultValueSP : option.mbDefaultValueMP) )
                return false;
        }
        if (speed != zInfos.Globals.DEFAULT_GAMESPEED)
            return false;
        if (resourceMin != zInfos.Globals.DEFAULT_RESOURCEMINIMUM)
            return false;
        if (resourcePresence != zInfos.Globals.DEFAULT_RESOURCEPRESENCE)
            return false;
        if (latitude != zInfos.latitudesNum())
            return false;

        return true;
    }
}
