/*
 * Data holders that the LansaNix binding reads to fill the single-player menu and single-player
 * setup screens. They carry a title plus the buttons, pull-down lists, check boxes and text entry
 * those screens show. Each constructor only copies its arguments into the matching fields, storing
 * list references as given.
 */
using System.Collections.Generic;
using LansaNix;
using LansaNix.Binding;
using UnityEngine;

/// <summary>
/// Bound to LansaNix with all properties exposed, so the field names serve as the data names the
/// UI side sees.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct SinglePlayerMenuUIData
{
    public string title;
    /// <summary>
    /// Holds the list passed in rather than a copy, so later changes to that list show through this
    /// field.
    /// </summary>
    public List<UIButton> singlePlayerMenuButtons;

    public SinglePlayerMenuUIData(string title, List<UIButton> SinglePlayerMenuButtons)
    {
        this.title = title;
        singlePlayerMenuButtons = SinglePlayerMenuButtons;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct SinglePlayerUIData
{
    public string title;
    public UIPullDownList handicap;
    public UIPullDownList mapSize;
    public UIPullDownList terrainType;
    public UIPullDownList resourceMin;
    public UIPullDownList gameSpeed;
    public UIPullDownList numAIplayers;
    /// <summary>
    /// teams and gameOptions keep the list references passed to the constructor, so their length is
    /// whatever the caller supplied.
    /// </summary>
    public List<UIPullDownList> teams;
    public List<UICheckBox> gameOptions;
    public UITextEntry mapSeed;
    public UICheckBox replayFile;
    public UIButton buttonPlay;
    public UIButton buttonObserve;
    public UIButton buttonBack;

    public SinglePlayerUIData(string title, UIPullDownList handicap, UIPullDownList mapSize, UIPullDownList terrainType, UIPullDownList resourceMin, UIPullDownList gameSpeed, UIPullDownList numAIplayers, List<UIPullDownList> teams, List<UICheckBox> gameOptions, UITextEntry mapSeed, UICheckBox replayFile, UIButton buttonPlay, UIButton buttonObserve, UIButton buttonBack)
    {
        this.title = title;
        this.handicap = handicap;
        this.mapSize = mapSize;
        this.terrainType = terrainType;
        this.resourceMin = resourceMin;
        this.gameSpeed = gameSpeed;
        this.numAIplayers = numAIplayers;
        this.teams = teams;
        this.gameOptions = gameOptions;
        this.mapSeed = mapSeed;
        this.replayFile = replayFile;
        this.buttonPlay = buttonPlay;
        this.buttonObserve = buttonObserve;
        this.buttonBack = buttonBack;
    }
}
