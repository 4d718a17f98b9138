/*
 * Shows one scenario before it starts, with its title, a background and a generated text listing
 * its win conditions and the HQ types allowed for the player and opponents. SetScenario fills the
 * screen and stores the scenario that the Start button later passes to the static LoadScenario.
 * LoadScenario builds a one-player lobby from the scenario's game setup and rules set, starts a
 * server and moves into the game. Back destroys the background, restores the mod chosen in the
 * game options, reloads the info data and returns to the scenario list.
 */
using UnityEngine;
using System.Collections.Generic;
using OffworldInterfaces;

public class ScenarioPreviewScreenListener : BaseScreenListener
{
    /// <summary>
    /// Each value is stored in a button's data1 in Start and cast back in OnClick.
    /// </summary>
    private enum ScenarioPreviewScreenUIItem
    {
        NONE = -1,
        START,
        BACK,
        NUM_TYPES
    };

    public GameObject buttonStack;
    public TextButton startButton;
    public TextButton backButton;
    public IxretecText screenTitle;
    public IxretecText description;

    private AppMain APP;
    private InfoScenario activeScenario;
    private GameObject backgroundObject;

    /// <summary>
    /// Both Start and Begin set APP, so whichever runs first leaves it ready; the button data is
    /// set up once here.
    /// </summary>
    void Start()
    {
        APP = AppMain.gApp;

        startButton.SetData(this, TEXT("TEXT_SCENARIOS_SCREEN_START"), new GuiActionInfo((int)ScenarioPreviewScreenUIItem.START, 0, 0), true);
        backButton.SetData(this, TEXT("TEXT_SCENARIOS_SCREEN_BACK"), new GuiActionInfo((int)ScenarioPreviewScreenUIItem.BACK, 0, 0), true);
    }

    public override void Begin(MainScreenListener parent)
    {
        APP = AppMain.gApp;
        mParent = parent;
    }

    public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        ScenarioPreviewScreenUIItem item = (ScenarioPreviewScreenUIItem)actionInfo.data1;

        switch (item)
        {
            case ScenarioPreviewScreenUIItem.START:
                LoadScenario(APP, mParent, activeScenario, GameModeType.SCENARIOS);
                break;
            case ScenarioPreviewScreenUIItem.BACK:
                GoBackToScenarios();
                break;
            default:
                break;
        }
    }

    public override void OnHover(GuiActionInfo actionInfo, RectTransform rect)
    {
    }

    /// <summary>
    /// Must be called before Start is clicked, since the Start handler loads activeScenario.
    /// </summary>
    public void SetScenario(InfoScenario scenario)
    {
        activeScenario = scenario;

        screenTitle.text = TEXT(activeScenario.meName);
        description.text = GetScenarioPreviewText(activeScenario);

        // Destroys the previous background so repeated calls do not stack backgrounds.
        if (backgroundObject != null)
        {
            GameObject.Destroy(backgroundObject);
        }
        // An empty mzBackgroundAsset falls back to the global default screen background.
        string assetPath = (scenario.mzBackgroundAsset != string.Empty) ? scenario.mzBackgroundAsset : APP.infos().Globals.ASSET_PATH_DEFAULT_SCREEN_BG;
        backgroundObject = APP.RenderManager.SpawnAsset(assetPath, gameObject.transform.position, gameObject);
    }

    private string GetScenarioPreviewText(InfoScenario scenario)
    {
        System.Text.StringBuilder strBld = AppMain.gApp.PoolManager.AcquireScratchStringBuilder();
        // Uses the same fallback to DEFAULT_GAMESETUP as LoadScenario, so the preview describes
        // the setup that will actually be loaded.
        InfoGameSetup gameSetup = APP.infos().gameSetup((scenario.mzGameSetup != string.Empty) ? APP.infos().getType<GameSetupType>(scenario.mzGameSetup) : APP.infos().Globals.DEFAULT_GAMESETUP);

        strBld.AppendLine(TEXT(scenario.meDescription));

        string winConString = GetScenarioWinConditionText(gameSetup);
        // The win-condition section is omitted when that text is empty; the heading receives the
        // full winConditions count, including conditions marked mbNoWin.
        if (winConString.Length > 0)
        {
            strBld.AppendLine();
            strBld.AppendLine(TEXT("TEXT_SCENARIOS_WIN_CONDITION_TITLE", gameSetup.winConditions.Count.ToText()));
            strBld.AppendLine(winConString);
        }

        string rulesText = GetRulesText(gameSetup);
        if (rulesText.Length > 0)
        {
            strBld.AppendLine();
            strBld.AppendLine(rulesText);
        }

        return strBld.ToString();
    }

    /// <summary>
    /// Builds one block of lines per win condition and skips conditions marked mbNoWin. Because the
    /// prologue flags are reset for each condition, every condition gets its own buildings and
    /// resources heading before its first nonzero entry. An empty list produces the
    /// default-condition line, while a list made only of mbNoWin conditions returns an empty
    /// string.
    /// </summary>
    private string GetScenarioWinConditionText(InfoGameSetup gameSetup)
    {
        System.Text.StringBuilder strBld = AppMain.gApp.PoolManager.AcquireScratchStringBuilder();

        foreach (ConditionType conType in gameSetup.winConditions)
        {
            bool needBuildingPrologue = true;
            bool needResourcePrologue = true;
            InfoCondition infoCon = APP.infos().condition(conType);
            if (infoCon.mbNoWin)
            {
                continue;
            }

            if (infoCon.mbUseDefaultWin)
            {
                strBld.AppendLine(TEXT("TEXT_SCENARIOS_CONDITION_DEFAULT"));
            }
            if (infoCon.miRequiredMoney > 0)
            {
                strBld.AppendLine(TEXT("TEXT_SCENARIOS_CONDITION_MONEY", infoCon.miRequiredMoney.ToText(NumberFormatOptions.SHOW_CURRENCY)));
            }
            // The HQ level line appears only when HQ levels exist and the required level is above
            // NONE.
            if ((APP.infos().HQLevelsNum() > 0) && (infoCon.meRequiredHQLevel > HQLevelType.NONE))
            {
                strBld.AppendLine(TEXT("TEXT_SCENARIOS_CONDITION_LEVEL", APP.infos().HQLevel(infoCon.meRequiredHQLevel).meName.ToText()));
            }
            // Walks every building type and prints only those with a positive required count; the
            // heading comes just before the first such building.
            for (BuildingType build = 0; build < AppMain.gApp.infos().buildingsNum(); build++)
            {
                if (infoCon.maiRequiredBuildings[(int)build] > 0)
                {
                    if (needBuildingPrologue)
                    {
                        strBld.AppendLine(TEXT("TEXT_SCENARIOS_CONDITION_BUILDINGS"));
                        needBuildingPrologue = false;
                    }
                    strBld.AppendLine(TEXT("TEXT_SCENARIOS_CONDITION_BUILDING", infoCon.maiRequiredBuildings[(int)build].ToText(), APP.infos().building(build).meName.ToText()));
                }
            }
            for (ResourceType res = 0; res < AppMain.gApp.infos().resourcesNum(); res++)
            {
                if (infoCon.maiRequiredResources[(int)res] > 0)
                {
                    if (needResourcePrologue)
                    {
                        strBld.AppendLine(TEXT("TEXT_SCENARIOS_CONDITION_RESOURCES"));
                        needResourcePrologue = false;
                    }
                    strBld.AppendLine(TEXT("TEXT_SCENARIOS_CONDITION_RESOURCE", infoCon.maiRequiredResources[(int)res].ToText(), APP.infos().resource(res).meName.ToText()));
                }
            }
        }
        if (gameSetup.winConditions.Count == 0)
        {
            strBld.AppendLine(TEXT("TEXT_SCENARIOS_CONDITION_DEFAULT"));
        }
        return strBld.ToString();
    }

    private string GetRulesText(InfoGameSetup gameSetup)
    {
        RulesSetType rulesType = gameSetup.meRulesSet;

        // Check to see if there's yet another indirection
        if (rulesType == RulesSetType.NONE )
        {
            rulesType = APP.infos().Globals.DEFAULT_RULESSET;
        }

        InfoRulesSet rulesSet = APP.infos().rulesSet(rulesType);
        System.Text.StringBuilder strBld = AppMain.gApp.PoolManager.AcquireScratchStringBuilder();
        List<string> playerHQLevels = new List<string>();
        List<string> oppoHQLevels = new List<string>();

        // Collects HQ names separately for humans and AI, leaving out any HQ type that the rules
        // set flags as invalid for that side.
        for (HQType hqType = 0; hqType < APP.infos().HQsNum(); ++hqType )
        {
            if ( !rulesSet.mabHQInvalidHuman[(int)hqType] )
            {
                playerHQLevels.Add(TEXT(APP.infos().HQ(hqType).meName));
            }

            if ( !rulesSet.mabHQInvalidAI[(int)hqType] )
            {
                oppoHQLevels.Add(TEXT(APP.infos().HQ(hqType).meName));
            }
        }

        strBld.AppendLine("Allowed HQ Types");
        foreach( string levelName in playerHQLevels )
        {
            strBld.AppendLine(levelName);
        }
        strBld.AppendLine();

        // The opponent list is written only when the rules set allows more than one player.
        if (rulesSet.miNumPlayers > 1 )
        {
            strBld.AppendLine("Allowed Opponent Types");
            foreach (string levelName in oppoHQLevels)
            {
                strBld.AppendLine(levelName);
            }
            strBld.AppendLine();
        }

        return strBld.ToString();
    }

    private void GoBackToScenarios()
    {
        if (backgroundObject != null)
        {
            GameObject.Destroy(backgroundObject);
        }
        // Switches back to the mod stored in the game options and reloads the info data before
        // returning to the scenario list.
        ModPath.SetMod(APP.GameOptions.Mod);
        APP.infos().LoadInfo();

        mParent.SwitchScreens(MainScreenListener.MenuScreen.Scenarios);
    }

    // Also starts the tutorials (TutorialScreenListener), with their game mode.
    public static void LoadScenario(AppMain APP, MainScreenListener parent, InfoScenario scenario, GameModeType eGameMode)
    {
        // The lobby takes its size, seed, setup and rules set from the scenario's game setup, or
        // from the global defaults when the setup names none.
        MLobbyEntry newLobby = new MLobbyEntry();
        RulesSetType rulesType = APP.infos().Globals.DEFAULT_RULESSET;
        GameSetupType setupType = APP.infos().Globals.DEFAULT_GAMESETUP;

        if (scenario.mzGameSetup != string.Empty)
        {
            setupType = APP.infos().getType<GameSetupType>(scenario.mzGameSetup);
        }
        InfoGameSetup setup = APP.infos().gameSetup(setupType);

        if (setup.meRulesSet != RulesSetType.NONE)
        {
            rulesType = setup.meRulesSet;
        }

        InfoRulesSet rules = APP.infos().rulesSet(rulesType);
        newLobby.MaxPlayers = rules.miNumPlayers;
        newLobby.Seed = rules.miSeed;
        newLobby.GameSetup = setupType;
        newLobby.RulesSet = rulesType;

        // Copies each game option flag from the rules set into the lobby, starting at NO_AUCTIONS
        // and stopping before NUM_TYPES.
        for (GameOptionType option = GameOptionType.NO_AUCTIONS; option < GameOptionType.NUM_TYPES; ++option)
        {
            newLobby.GameOptions((int)option, rules.mabGameOption[(int)option]);
        }

        List<MLobbyMember> lobbyMembers = new List<MLobbyMember>();

        // The lobby holds only the local player, as the ready owner on team 0, and null bot lists
        // are passed to SetupServer.
        MLobbyMember meInfo = new MLobbyMember();
        meInfo.Name = APP.SteamManager.GetUserName;
        meInfo.Gender = (sbyte)APP.GameOptions.playerGender;
        meInfo.IsOwner = true;
        meInfo.ID = APP.SteamManager.GetSteamID;
        meInfo.IsReady = true;
        meInfo.TeamNumber = 0;

        lobbyMembers.Add(meInfo);

        // Start a single player server
        APP.Scenario = scenario.meType;
        // APP.Scenario is assigned before SetupServer is called, and the transition to the game
        // follows the server setup.
        APP.NetworkP2P.SetupServer(newLobby, lobbyMembers, null, null, eGameMode);

        parent.transitionToGame();
    }
}
