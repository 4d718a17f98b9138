/*
 * Runs the skirmish setup screen. It builds dropdowns for handicap, map size, terrain, AI count
 * and game rules, plus one team row per player slot, and writes each choice into static fields.
 * Those static fields keep the choices between visits to the screen. Init must run before any
 * clicks: it sets default values, fills the AI team and handicap lists, and only then builds the
 * layout, because the player rows read those lists. On Play, the human becomes the sole lobby
 * member, and the settings, AI teams and handicaps are handed to the server setup before moving to
 * the game.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using System.Xml;
using OffworldInterfaces;
using UnityEngine;
using UnityEngine.UI;

public class SkirmishScreenListener : GameSetupScreenListener
{
  /// <summary>
  /// The value -2 means "never set"; Init replaces it with the configured skirmish handicap the
  /// first time only. Because the field is static, a later visit keeps the last pick.
  /// </summary>
  private static sbyte singlePlayerHandicap = -2;
  /// <summary>
  /// The value -1 means "never set"; Init turns it into 0, meaning not observing. isGoingToObserve
  /// treats any nonzero value as true.
  /// </summary>
  private static sbyte singlePlayerObserver = -1;

  private const int MAX_PLAYERS = 8;
  /// <summary>
  /// Equals the position of the Observe option, which is appended after team options 0..7 in the
  /// first row's dropdown. Selecting index 8 therefore shows Observe.
  /// </summary>
  private const int OBSERVER_TEAM = 8;
  
  //input stuff
  public Text screenTitle;
  public GameObject gameOptionsStack;
  public GameObject buttonStack;
  public GameObject playerListStack;
  public Sprite backSprite;

  //input settings stuffs
  InputField mapSeedInputField;
  /// <summary>
  /// hasNewMapSeed compares the field text against this, so typed text equal to it is not taken as
  /// a seed.
  /// </summary>
  string mapSeedInputFieldDefaultText = string.Empty;

  //buttons
  TextButton startButton;
  TextButton gameRulesButton;
  DropdownControl handicapDropdown;
  /// <summary>
  /// Filled by createPlayerListing in creation order, so entry i is the row for player slot i.
  /// UpdatePlayerListings indexes all MAX_PLAYERS entries, so BuildPlayerListings must have run
  /// first.
  /// </summary>
  List<UISkirmishPlayerListing> playerListings = new List<UISkirmishPlayerListing>();

  //data
  private static MLobbyEntry singlePlayerLobbySettings;
  /// <summary>
  /// Runs parallel to AIplayersTeam: entry k is the handicap of the AI in player slot k+1.
  /// </summary>
  private static List<sbyte> AIplayersHandicap;
  private static sbyte singlePlayerTeam; //0 - "player 1", 1 - "player 2", 2 - "player 3"
  /// <summary>
  /// Lowering the AI count does not shrink this list, so it can hold more than MaxPlayers - 1
  /// entries. The team checks read only the first MaxPlayers - 1 of them.
  /// </summary>
  private static List<sbyte> AIplayersTeam; //The team numbers for the AI players (and player 2 and player 3).
  SecondarySettings secondarySettings = new SecondarySettings();
  PopupGameRules popupGameRules;

  /// <summary>
  /// Each value is stored as data1 of a GuiActionInfo, and OnClick and OnHover switch on it to
  /// route the event.
  /// </summary>
  enum SkirmishUIItem { HANDICAP = 0, MAP_SIZE, MAP_SEED, TERRAIN_TYPE, AI_PLAYERS, TEAMS, OBSERVER, GAME_OPTIONS , PLAY_GAME, BACK, NUM_ITEMS };

  public override void Begin(MainScreenListener parent)
  {
    mParent = parent;
  }

  public override void Init()
  {
    APP = AppMain.gApp;
    // Created only on first entry, so settings persist while the process lives.
    if (singlePlayerLobbySettings == null)
    {
      singlePlayerLobbySettings = new MLobbyEntry();
    }
    if (singlePlayerHandicap == -2) //value never set
    {
      singlePlayerHandicap = (sbyte)APP.infos().Globals.SKIRMISH_HANDICAP;
    }
    if(singlePlayerObserver == -1)
    {
      singlePlayerObserver = Convert.ToSByte(false);
    }

    //init all secondary settings
    secondarySettings.Init(SecondarySettings.SecondarySettingsType.SINGLE_PLAYER);
    // Seeds the secondary settings from the current lobby settings, so the rules popup opens
    // showing them.
    secondarySettings.Update(singlePlayerLobbySettings);

    // Must precede BuildLayout, which reads AIplayersTeam[i - 1] for each active AI row.
    FillInAIPlayerTeamsAndHandicaps();

    BuildLayout();
  }

  /// <summary>
  /// Adds entries until the list covers MaxPlayers - 1 AIs, or empties both lists when no AIs are
  /// wanted. Each new AI gets the lowest team number not taken by an existing AI, or by the human
  /// when not observing. Example: human on team 0, AI teams [1], MaxPlayers 4 gives AIs on teams 2
  /// and 3.
  /// </summary>
  void FillInAIPlayerTeamsAndHandicaps()
  {
    if(AIplayersTeam == null)
    {
      AIplayersTeam = new List<sbyte>();
      AIplayersHandicap = new List<sbyte>();
    }
    if(singlePlayerLobbySettings.WantAIplayers)
    {
      int numAIplayers = singlePlayerLobbySettings.MaxPlayers - 1;
      while (numAIplayers > AIplayersTeam.Count)
      {
        sbyte curTeam = 0;
        // When observing, the human's team is not reserved, so the first AI can take team 0.
        while ((!isGoingToObserve() && singlePlayerTeam == curTeam) || AIplayersTeam.Contains(curTeam))
        {
          curTeam++;
        }

        AIplayersTeam.Add( curTeam );
        AIplayersHandicap.Add((sbyte)APP.infos().Globals.DEFAULT_HANDICAP);
      }
    }
    else
    {
      // With no AIs the lists restart empty, so a later increase reassigns teams from scratch.
      AIplayersTeam.Clear();
      AIplayersHandicap.Clear();
    }
  }

  void BuildLayout()
  {
    screenTitle.text = TEXT( "TEXT_SKIRMISH_TITLE" );

    // for internal builds only we provide UI control for map seed
    if(Version.IsInternalBuild)
    {
      // Map Seed
      IxretecUI.createLabel(TEXT("TEXT_SKIRMISH_MAP_SEED"), gameOptionsStack);
      string text = mapSeedInputFieldDefaultText;
      // A seed of 0 counts as unset, and the field falls back to the default text.
      if (singlePlayerLobbySettings.Seed != 0) {
        text = singlePlayerLobbySettings.Seed.ToString();
      }
      mapSeedInputField = IxretecUI.createInputFieldControl(
        new GuiActionInfo((int)SkirmishUIItem.MAP_SEED), 
        gameOptionsStack,
        text,
        TEXT("TEXT_SKIRMISH_MAP_SEED_DEFAULT_TEXT"),
        UnityEngine.UI.InputField.ContentType.IntegerNumber,
        true);
    }
    // Handicaps
    List<DropdownOption> handicapsArray =
      APP.infos().handicaps().Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)SkirmishUIItem.HANDICAP, info.miType))).ToList();
    IxretecUI.createLabel(TEXT("TEXT_SKIRMISH_HANDICAP"), gameOptionsStack);
    // Uses the handicap value directly as the selected position, so the order of handicaps() must
    // match their type values.
    handicapDropdown = IxretecUI.createDropdownControl(this, new GuiActionInfo((int)SkirmishUIItem.HANDICAP, -1, -1), handicapsArray, singlePlayerHandicap, gameOptionsStack, true);

    // Map Size
    List<DropdownOption> mapSizeArray =
      APP.infos().mapSizes().Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)SkirmishUIItem.MAP_SIZE, info.miType))).ToList();
    IxretecUI.createLabel(TEXT("TEXT_GAMESETUP_MAP_SIZE"), gameOptionsStack);
    IxretecUI.createDropdownControl(this, new GuiActionInfo((int)SkirmishUIItem.MAP_SIZE, -1, -1), mapSizeArray, (int)singlePlayerLobbySettings.MapSizeIndex, gameOptionsStack, true);

    // Terrain Type
    List<DropdownOption> terrainTypeArray = new List<DropdownOption>();
    //make random the first option
    terrainTypeArray.Add(new DropdownOption(getTerrainTypeName(APP.infos().terrainClassesNum()), new GuiActionInfo((int)SkirmishUIItem.TERRAIN_TYPE, (int)APP.infos().terrainClassesNum())));
    terrainTypeArray.AddRange(APP.infos().terrainClasses().Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)SkirmishUIItem.TERRAIN_TYPE, info.miType))).ToList());
    IxretecUI.createLabel(TEXT("TEXT_GAMESETUP_TERRAIN_TYPE"), gameOptionsStack);
    // Finds the dropdown position whose value matches the stored terrain class. If nothing
    // matches, it stays at 0, the random entry placed first.
    int terraindIndex = 0;
    for(int i = 0; i < terrainTypeArray.Count(); i++)
    {
      if(terrainTypeArray[i].actionInfo.data2 == (int)singlePlayerLobbySettings.TerrainClassIndex)
      {
        terraindIndex = i;
        break;
      }
    }
    IxretecUI.createDropdownControl(this, new GuiActionInfo((int)SkirmishUIItem.TERRAIN_TYPE, -1, -1), terrainTypeArray, terraindIndex, gameOptionsStack, true);

    // AI Players
    const int minAIplayers = 0; //A game can be played with just the player.
    const int maxAIplayers = MAX_PLAYERS - 1;
    // Offers the counts 0..7, each carrying its own count as data2.
    List<DropdownOption> AIplayersArray = Enumerable.Range(minAIplayers, maxAIplayers - minAIplayers + 1)
        .Select(i => new DropdownOption(i.ToString(), new GuiActionInfo((int)SkirmishUIItem.AI_PLAYERS, i))).ToList();
    IxretecUI.createLabel(TEXT("TEXT_SKIRMISH_AI_PLAYERS"), gameOptionsStack);
    // Position equals the AI count. For example, MaxPlayers 4 selects position 3, which shows "3".
    IxretecUI.createDropdownControl(this, new GuiActionInfo((int)SkirmishUIItem.AI_PLAYERS, -1, -1), AIplayersArray, singlePlayerLobbySettings.MaxPlayers - minAIplayers - 1, gameOptionsStack, true);

    //Game Rules
    IxretecUI.createLabel(TEXT("TEXT_GAMESETUP_GAME_RULES"), gameOptionsStack);
    // Created with empty text; updateGameRulesText fills in Standard or Custom.
    gameRulesButton = IxretecUI.createButtonControl(IxretecUI.ButtonType.SMALL, this, string.Empty, new GuiActionInfo((int)SkirmishUIItem.GAME_OPTIONS), gameOptionsStack, true);
    updateGameRulesText();

    //buttons
    TextButton backButton = IxretecUI.createButtonControl(IxretecUI.ButtonType.TEXT_ICON, this, TEXT("TEXT_SKIRMISH_BACK"), new GuiActionInfo((int)SkirmishUIItem.BACK), buttonStack, true);
    backButton.SetIcon(backSprite);
    // Starts with the current validity; Update keeps the button state current after that.
    startButton = IxretecUI.createButtonControl(IxretecUI.ButtonType.GLOSSY, this, TEXT("TEXT_SKIRMISH_PLAY_GAME"), new GuiActionInfo((int)SkirmishUIItem.PLAY_GAME), buttonStack, isValidGame());

    //player list
    if (this.playerListStack != null)
      BuildPlayerListings();

  }

  bool isValidObserverGame()
  {
    return string.IsNullOrEmpty(getValidObserverGameReason());
  }
  string getValidObserverGameReason()
  {
    // Observing needs at least two AIs, because the human takes no seat.
    if (singlePlayerLobbySettings.MaxPlayers - 1 < 2)
    {
      return TEXT( "TEXT_SKIRMISH_CANT_OBSERVE_GAME_NEED_MORE_PLAYERS" );
    }
    // Those AIs must also span at least two distinct teams. For example, three AIs all on team 2
    // fail this check.
    if (NumAIteams() <= 1)
    {
      return TEXT( "TEXT_SKIRMISH_CANT_OBSERVE_GAME_NEED_MORE_AI_TEAMS" );
    }
    return null;
  }


  bool isValidGame()
  {
    return string.IsNullOrEmpty(getValidGameReason());
  }
  string getValidGameReason()
  {
    // Counts teams including the human's, so two AIs on the human's team gives one team and blocks
    // Start.
    if (NumTeams() <= 1)
    {
      return TEXT( "TEXT_SKIRMISH_CANT_START_GAME_NEED_MORE_TEAMS" );
    }
    return null;
  }

  /// <summary>
  /// Counts how many of the team numbers 0..7 appear among the active AIs, so duplicates count
  /// once.
  /// </summary>
  int NumAIteams()
  {
    int num = 0;

    for (sbyte team = 0; team < MAX_PLAYERS; team++)
    {
      if (AIplayersTeamContains(team))
        num++;
    }

    return num;
  }

  bool AIplayersTeamContains( sbyte team )
  {
    // Scans only active AIs; this assumes the list holds at least MaxPlayers - 1 entries.
    for (int index = 0; index < singlePlayerLobbySettings.MaxPlayers - 1; index++)
    {
      if (AIplayersTeam[index] == team)
        return true;
    }
    return false;
  }

  int NumTeams()
  {
    int num = NumAIteams();

    // The human adds a team only when no AI shares it. For example, human on 0 and AIs on 1 and 1
    // gives two teams.
    if (!AIplayersTeamContains( singlePlayerTeam ))
      num++;

    return num;
  }

  /// <summary>
  /// Builds all eight rows up front, and UpdatePlayerListings hides the unused ones. Option j in
  /// row i carries (TEAMS, i, j), so a click knows both the row and the team. Only row 0 gets the
  /// extra Observe option.
  /// </summary>
  void BuildPlayerListings()
  {
    for (int i = 0; i < MAX_PLAYERS; i++)
    {
      UISkirmishPlayerListing listing = createPlayerListing(playerListStack);
      List<DropdownOption> teamDropdownOptions = new List<DropdownOption>();
      for (int j = 0; j < MAX_PLAYERS; j++)
      {
        DropdownOption dropdownOption = new DropdownOption(
          (j+1).ToString(),
          new GuiActionInfo((int)SkirmishUIItem.TEAMS, i, j));
        teamDropdownOptions.Add(dropdownOption);
      }
      if (i == 0)
      {
        DropdownOption dropdownOption = new DropdownOption(TEXT("TEXT_LOBBYSCREEN_OBSERVE"),
          new GuiActionInfo( (int)SkirmishUIItem.OBSERVER ));
        teamDropdownOptions.Add(dropdownOption);
      }

      // Starts at position 0; UpdatePlayerListings sets the real selection right after.
      DropdownControl teamDropdown = IxretecUI.createDropdownControl(this, new GuiActionInfo((int)SkirmishUIItem.TEAMS, -1, -1),teamDropdownOptions, 0, listing.teamContainer, true);
      listing.SetTeamDropdown(teamDropdown);
    }
    UpdatePlayerListings();
  }

  void UpdatePlayerListings()
  {
    for (int i = 0; i < MAX_PLAYERS; i++)
    {
      UISkirmishPlayerListing listing = playerListings[i];

      //enable listings for players in game. everyone else in the pool gets disabled.
      bool isActivePlayer = (i < singlePlayerLobbySettings.MaxPlayers);
      listing.gameObject.SetActive(isActivePlayer);
      if (!isActivePlayer)
        continue;

      string name;
      int teamIndex;
      if (i == 0)
      {
        // Observing shows the Observe option at position OBSERVER_TEAM rather than a team number.
        teamIndex = isGoingToObserve() ? OBSERVER_TEAM : singlePlayerTeam;
        name = AppMain.gApp.SteamManager.GetUserName;
      }
      else
      {
        teamIndex = AIplayersTeam[i - 1];
        name = TEXT("TEXT_SKIRMISH_AI_PLAYER");
      }
      listing.SetPlayerName(name);
      listing.SetTeamDropdownSelection(teamIndex);
    }
  }

  /// <summary>
  /// Reads the text of every MapNames/name element from a resource text asset. Any exception,
  /// including a missing asset, is logged, and whatever was collected so far is returned, possibly
  /// an empty list.
  /// </summary>
  private List<string> LoadListOfNames(string fileName)
  {
    List<string> ret = new List<string>();
    try
    {
      TextAsset asset = Resources.Load<TextAsset>(fileName);
      XmlDocument doc = new XmlDocument();
      // With no resolver, the parser does not fetch external entities or DTDs while loading.
      doc.XmlResolver = null;
      doc.LoadXml(asset.text);

      XmlNodeList nodeList = doc.SelectNodes("MapNames/name");
      foreach (XmlNode node in nodeList)
      {
        string valString = node.InnerText;
        if (valString != null)
        { ret.Add(valString);
        }
      }
    }
    catch (Exception)
    {
      Debug.Log("LoadListOfNames: exception occured while trying to load map list");
    }
    return ret;
  }

  public void Update()
  {
    if (startButton != null)
    {
      // Observer games use the observer rules, and all other games use the team-count rule.
      startButton.SetInteractable(isGoingToObserve() ? isValidObserverGame() : isValidGame());
    }
  }

  public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
  {
    SkirmishUIItem action = (SkirmishUIItem)actionInfo.data1;
    switch (action)
    {
    case SkirmishUIItem.HANDICAP:
      {
        singlePlayerHandicap = (sbyte)actionInfo.data2;
        break;
      }
    case SkirmishUIItem.TEAMS:
      {
        // Row 0 is the human. Picking a team leaves observer mode and re-enables the handicap
        // dropdown.
        if (actionInfo.data2 == 0) //player
        {
          singlePlayerTeam = (sbyte)actionInfo.data3;
          handicapDropdown.interactable = true;
          singlePlayerObserver = Convert.ToSByte(false);
        }
        else
        {
          // Row i maps to AI entry i - 1, because the human occupies row 0.
          AIplayersTeam[actionInfo.data2 - 1] = (sbyte)actionInfo.data3;
        }
        break;
      }
    case SkirmishUIItem.MAP_SIZE:
      {
        singlePlayerLobbySettings.MapSizeIndex = (MapSizeType)actionInfo.data2;
        break;
      }
    case SkirmishUIItem.MAP_SEED:
      {
        // The seed text is read only at Play time, through hasNewMapSeed and getMapSeed.
        break;
      }
    case SkirmishUIItem.TERRAIN_TYPE:
      {
        singlePlayerLobbySettings.TerrainClassIndex = (TerrainClassType)actionInfo.data2;
        break;
      }
    case SkirmishUIItem.AI_PLAYERS:
      {
        // data2 is the AI count. For example, 3 gives MaxPlayers 4 with AIs wanted; 0 gives
        // MaxPlayers 1, which makes FillIn clear both lists.
        singlePlayerLobbySettings.MaxPlayers = actionInfo.data2 + 1; //+1 for human player
        singlePlayerLobbySettings.WantAIplayers = singlePlayerLobbySettings.MaxPlayers > 1;
        FillInAIPlayerTeamsAndHandicaps();
        UpdatePlayerListings();        
        break;
      }
    case SkirmishUIItem.PLAY_GAME:
      {
        List<MLobbyMember> lobbyMembers = new List<MLobbyMember>();
        MLobbyMember lobbyMember = new MLobbyMember();
        lobbyMember.Name = APP.SteamManager.GetUserName;
        lobbyMember.Gender = (sbyte)(int)APP.GameOptions.playerGender;
        lobbyMember.IsOwner = true;
        // An observer sends -2 instead of its own handicap.
        lobbyMember.Handicap = isGoingToObserve() ? (sbyte)-2 : singlePlayerHandicap;   //-2 for default, that is set on the host.
        lobbyMember.ID = APP.SteamManager.GetSteamID;
        lobbyMember.IsReady = true;
        // An observer is still sent with team 0, not OBSERVER_TEAM.
        lobbyMember.TeamNumber = isGoingToObserve() ? (sbyte)0 : singlePlayerTeam;
        lobbyMembers.Add( lobbyMember );

        // Without new text, the previously stored Seed is reused.
        if(hasNewMapSeed())
        {
          singlePlayerLobbySettings.Seed = getMapSeed();
        }
        // The AI lists go in as they are, including any entries beyond the current AI count.
        APP.NetworkP2P.SetupServer(singlePlayerLobbySettings, lobbyMembers, AIplayersTeam, AIplayersHandicap, GameModeType.SKIRMISH);
        mParent.transitionToGame();
        break;
      }
    case SkirmishUIItem.GAME_OPTIONS:
      {
        createGameOptionsPopup();     
        break;
      }
    case SkirmishUIItem.OBSERVER:
      {
        // Stores 1; the handicap dropdown is locked because an observer does not play.
        singlePlayerObserver = Convert.ToSByte(true);
        handicapDropdown.interactable = false;
        break;
      }
    case SkirmishUIItem.BACK:
      {
        mParent.SwitchScreens(MainScreenListener.MenuScreen.SinglePlayer);
        break;
      }
    }
  }

  public override void OnHover(GuiActionInfo actionInfo, RectTransform rect)
  {
    SkirmishUIItem action = (SkirmishUIItem)actionInfo.data1;
    switch (action)
    {
    case SkirmishUIItem.HANDICAP:
      {
        HandicapType data;
        bool isCurrent = false;
        // A value of -1 marks the dropdown's own title, so the tooltip describes the current
        // selection.
        if (actionInfo.data2 == -1)//this is a dropdown control, the rect will be pointing at the title
        {
          data = (HandicapType)singlePlayerHandicap;
          isCurrent = true;
        }
        else
        {
          data = (HandicapType)actionInfo.data2;
        }
        // While observing, the tooltip explains that handicap is disabled instead of describing a
        // level.
        string tooltip = isGoingToObserve() ? TEXT( "TEXT_GAMESETUP_HANDICAP_TT_DISABLED_DESC" ) : getHandicapTip(data, isCurrent);
        TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, tooltip));
        break;
      }
    case SkirmishUIItem.MAP_SIZE:
      {
        MapSizeType data;
        bool isCurrent = false;
        if (actionInfo.data2 == -1)//this is a dropdown control, the rect will be pointing at the title
        {
          data = singlePlayerLobbySettings.MapSizeIndex;
          isCurrent = true;
        }
        else
        {
          data = (MapSizeType)actionInfo.data2;
        }
        TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, getMapSizeTip(data, isCurrent)));
        break;
      }

      case SkirmishUIItem.MAP_SEED:
        {
          if(actionInfo.data2 == -1)
          {
            TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_SKIRMISH_MAP_SEED_TT_DESC")));
          }
          break;
        }

    case SkirmishUIItem.TERRAIN_TYPE:
      {
        TerrainClassType data;
        bool isCurrent = false;
        if (actionInfo.data2 == -1)//this is a dropdown control, the rect will be pointing at the title
        {
          data = singlePlayerLobbySettings.TerrainClassIndex;
          isCurrent = true;
        }
        else
        {
          data = (TerrainClassType)actionInfo.data2;
        }
        TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, getTerrainTypeTip(data, isCurrent)));
        break;
      }
    case SkirmishUIItem.AI_PLAYERS:
      {
        if (actionInfo.data2 == -1)//Don't overwrite the dropdown's vanilla tooltip behavior.
        {
          TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_SKIRMISH_AI_PLAYERS_TT_DESC")));
        }
        break;
      }
    case SkirmishUIItem.GAME_OPTIONS:
      {
        TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, getGameRulesTip(singlePlayerLobbySettings, false)));
        break;
      }
    case SkirmishUIItem.PLAY_GAME:
      {
        // Shows a reason only when Play would be blocked; the observer rule is checked first.
        if (isGoingToObserve() && !isValidObserverGame())
        {
          TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, getValidObserverGameReason() ));
        }
        else if (!isValidGame())
        {
          TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, getValidGameReason()));
        }
        break;
      }
    case SkirmishUIItem.OBSERVER:
    {
      TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_SKIRMISH_OBSERVE_TT_DESC")));
      break;
    }
    }
  }

  void updateGameRulesText()
  {
    // The label depends only on whether the lobby settings equal the defaults.
    gameRulesButton.SetText(singlePlayerLobbySettings.areDefaultSettings(false) ?
      TEXT("TEXT_GAMESETUP_GAME_RULES_STANDARD") : TEXT("TEXT_GAMESETUP_GAME_RULES_CUSTOM"));
  }

  void createGameOptionsPopup()
  {
    PopupManager pm = PopupManager.getPopupManager();

    GameObject popupGameRulesAsset = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_POPUP_GAMERULES, pm.gameObject);
    popupGameRules = popupGameRulesAsset.GetComponent<PopupGameRules>();
    // The popup receives two callbacks: confirm copies the settings and closes, cancel only
    // closes.
    popupGameRules.build(PopupGameRules.GameOptionsScreenType.SINGLE_PLAYER, true, copyGameOptionsAndClosePopup, closePopup, secondarySettings);

    pm.AddPopup(popupGameRulesAsset);
  }

  void copyGameOptionsAndClosePopup()
  {
    // Copies every option index from the popup's settings into the lobby settings before the
    // scalar fields.
    for (int i = 0; i < popupGameRules.settings.options.Count(); i++)
    {
      singlePlayerLobbySettings.GameOptions(i, popupGameRules.settings.options[i]);
    }
    singlePlayerLobbySettings.GameSpeedIndex = popupGameRules.settings.speed;
    singlePlayerLobbySettings.ResourceMinimum = popupGameRules.settings.resourceMin;
    singlePlayerLobbySettings.ResourcePresence = popupGameRules.settings.resourcePresence;
    singlePlayerLobbySettings.Latitude = popupGameRules.settings.latitude;

    // Keeps secondarySettings in sync, so reopening the popup shows these values.
    secondarySettings.Update(singlePlayerLobbySettings);

    updateGameRulesText();

    closePopup();
  }

  void closePopup()
  {
    // Removes the popup from the manager first, then drops the reference so a stale popup is not
    // reused.
    PopupManager.removeTopPopup();
    if (popupGameRules != null)
    {
      Destroy(this.popupGameRules);
      this.popupGameRules = null;
    }
  }

  private bool hasNewMapSeed()
  {
    // Can be true only on internal builds, where the field exists, and only when the field holds
    // non-empty text other than the default.
    return mapSeedInputField != null &&
           !string.IsNullOrEmpty(mapSeedInputField.text) && 
            mapSeedInputField.text != mapSeedInputFieldDefaultText;
  }

  /// <summary>
  /// Return the seed a user has specified, or 0.
  /// </summary>
  private int getMapSeed()
  {
    if (mapSeedInputField == null)
      return 0;

    int seed = 0;
    // If parsing fails, seed stays 0. A parsed negative such as -5 is clamped to 0, which
    // getMapSeed then reports as unset.
    if (Int32.TryParse(mapSeedInputField.text, out seed))
    {
      seed = Mathf.Clamp(seed, 0, Int32.MaxValue);
    }
    return seed;
  }

  bool isGoingToObserve()
  {
    // Any nonzero stored value counts as observing.
    return Convert.ToBoolean(singlePlayerObserver);
  }


  public UISkirmishPlayerListing createPlayerListing(GameObject parent)
  {
    GameObject gameObjectAsset = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_SKIRMISH_PLAYER_LISTING, parent);

    UISkirmishPlayerListing control = gameObjectAsset.GetComponent<UISkirmishPlayerListing>();


    // Registration order sets each row's slot index, which UpdatePlayerListings relies on.
    playerListings.Add(control);

    return control;
  }
}
