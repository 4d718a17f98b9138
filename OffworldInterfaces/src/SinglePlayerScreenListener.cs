/*
 * Builds the single-player menu and acts on its buttons. Start creates the buttons once in a fixed
 * order and keeps the two resume buttons. Begin runs each time the screen is entered: it rechecks
 * whether a skirmish or campaign save can be resumed, caches the answers and updates those two
 * buttons. OnClick and OnHover read the cached flags, so they reflect the state as of the last
 * Begin. Clicks either switch menu screens through the parent set in Begin, or set up a game and
 * move into it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerScreenListener : BaseScreenListener
{
    /// <summary>
    /// NONE and NUM_ITEMS are never given to a button; the other values tag the buttons through
    /// data1.
    /// </summary>
    enum SinglePlayerScreenUIItem
    {
        NONE = -1,		// Invalid.
        SKIRMISH,
        RESUME_SKIRMISH,
        DAILY_GAME,
        REPLAY,
        START_NEW_CAMPAIGN,
        RESUME_CAMPAIGN,
        SCENARIOS,
        TUTORIAL,
        BACK,

        NUM_ITEMS
    }
    public GameObject buttonStack;

    public IxretecText screenTitle;

    private AppMain APP;

    /// <summary>
    /// Kept so Begin can update them on each entry; Begin relies on Start having run first, or
    /// these are still null.
    /// </summary>
    private TextButton resumeSkirmishButton;
    private TextButton resumeCampaignButton;
    /// <summary>
    /// Cached by Begin and read by OnClick and OnHover.
    /// </summary>
    private bool bCanResumeSkirmish;
    private bool bCanResumeCampaign;

    void Start()
    {
        APP = AppMain.gApp;

        screenTitle.text = TEXT("TEXT_SINGLEPLAYER_TITLE");
        
        if (buttonStack != null)
        {
            IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_SINGLEPLAYER_SKIRMISH"),
                                            new GuiActionInfo((int)SinglePlayerScreenUIItem.SKIRMISH, 0, 0), buttonStack, true);
            // The last argument takes the save check at creation time; Begin applies the state
            // again through SetInteractable on each entry.
            resumeSkirmishButton = IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_SINGLEPLAYER_RESUME_SKIRMISH"),
                                                                new GuiActionInfo((int)SinglePlayerScreenUIItem.RESUME_SKIRMISH, 0, 0), buttonStack, canResumeSkirmish());

            IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_SINGLEPLAYER_DAILY_GAME"),
                                            new GuiActionInfo((int)SinglePlayerScreenUIItem.DAILY_GAME, 0, 0), buttonStack, true);

            IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_SINGLEPLAYER_REPLAY"),
                                            new GuiActionInfo((int)SinglePlayerScreenUIItem.REPLAY, 0, 0), buttonStack, canShowReplay());

            IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_SINGLEPLAYER_TUTORIAL"),
                                            new GuiActionInfo((int)SinglePlayerScreenUIItem.TUTORIAL, 0, 0), buttonStack, true);

            IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_SINGLEPLAYER_NEW_CAMPAIGN"),
                                            new GuiActionInfo((int)SinglePlayerScreenUIItem.START_NEW_CAMPAIGN, 0, 0), buttonStack, true);
            resumeCampaignButton = IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_SINGLEPLAYER_RESUME_CAMPAIGN"),
                                                                new GuiActionInfo((int)SinglePlayerScreenUIItem.RESUME_CAMPAIGN, 0, 0), buttonStack, canResumeCampaign());

            // The scenarios button is added only in internal builds.
            if (Version.IsInternalBuild)
            {
                IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_SINGLEPLAYER_SCENARIOS"),
                                                new GuiActionInfo((int)SinglePlayerScreenUIItem.SCENARIOS, 0, 0), buttonStack, true);
            }

            IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_SINGLEPLAYER_BACK"),
                                            new GuiActionInfo((int)SinglePlayerScreenUIItem.BACK, 0, 0), buttonStack, true);
        }
    }

    public override void Begin(MainScreenListener parent)
    {
        APP = AppMain.gApp;
        mParent = parent;

        bCanResumeSkirmish = canResumeSkirmish();
        bCanResumeCampaign = canResumeCampaign();

        resumeSkirmishButton.SetInteractable(bCanResumeSkirmish);
        resumeCampaignButton.SetInteractable(bCanResumeCampaign);
    }

    public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        SinglePlayerScreenUIItem btn = (SinglePlayerScreenUIItem)actionInfo.data1;
        switch (btn)
        {
            case SinglePlayerScreenUIItem.SKIRMISH:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Skirmish);
                break;

            case SinglePlayerScreenUIItem.RESUME_SKIRMISH:
                // The cached flag stops a resume click from doing anything while no valid save was
                // found.
                if (bCanResumeSkirmish)
                {
                    APP.GameMode = GameModeType.SKIRMISH;
                    bool loadFromCampaign = false;
                    // GameMode is set to SKIRMISH first; the campaign resume below makes the same
                    // call with true.
                    AppMain.gApp.SetToLoadOnStart(loadFromCampaign);
                    mParent.transitionToGame();
                }
                break;

            case SinglePlayerScreenUIItem.DAILY_GAME:
                // The daily game starts only while logged into Steam; otherwise the click does
                // nothing.
                if (APP.SteamManager.LoggedIntoSteam)
                {
                    startDailyGame();
                }
                break;

            case SinglePlayerScreenUIItem.REPLAY:
                // canShowReplay is checked again at click time, and the game is entered only if
                // playback starts.
                if(canShowReplay() && AppMain.gApp.SteamManager.StartReplayFilePlayback())
                {
                    mParent.transitionToGame();
                }
                break;

            case SinglePlayerScreenUIItem.START_NEW_CAMPAIGN:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.CampaignStart);
                break;

            case SinglePlayerScreenUIItem.RESUME_CAMPAIGN:
                if (bCanResumeCampaign)
                {
                    // A campaign that was inside a game resumes straight into it; otherwise the
                    // campaign screen opens.
                    if (AppMain.gApp.Campaign != null && AppMain.gApp.Campaign.WasInTheGame)
                    {
                        bool loadFromCampaign = true;
                        AppMain.gApp.SetToLoadOnStart(loadFromCampaign);
                        mParent.transitionToGame();
                    }
                    else
                    {
                        mParent.SwitchScreens(MainScreenListener.MenuScreen.Campaign);
                    }
                }
                break;

            case SinglePlayerScreenUIItem.TUTORIAL:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Tutorials);
                break;
            case SinglePlayerScreenUIItem.SCENARIOS:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Scenarios);
                break;
            case SinglePlayerScreenUIItem.BACK:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Start);
                break;

            default:
                break;
        } //SWITCH
    } //OnClick

    public override void OnHover(GuiActionInfo actionInfo, RectTransform rect)
    {
        SinglePlayerScreenUIItem btn = (SinglePlayerScreenUIItem)actionInfo.data1;
        switch (btn)
        {
            case SinglePlayerScreenUIItem.RESUME_SKIRMISH:
                // Tooltips appear only on disabled resume or replay buttons, to explain why they
                // are disabled.
                if (!bCanResumeSkirmish)
                {
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_SINGLEPLAYER_RESUME_SKIRMISH_DISABLED_TT")));
                }
                break;
            case SinglePlayerScreenUIItem.REPLAY:
                if (!canShowReplay())
                {
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_SINGLEPLAYER_SHOW_REPLAY_DISABLED_TT")));
                }
                break;
            case SinglePlayerScreenUIItem.RESUME_CAMPAIGN:
                if (!bCanResumeCampaign)
                {
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_SINGLEPLAYER_RESUME_CAMPAIGN_DISABLED_TT")));    
                }
                break;
        }
    }
    
    
    /// <summary>
    /// Public and static so other code can ask without an instance of this screen.
    /// </summary>
    public static bool canResumeSkirmish()
    {
        return AppMain.gApp.ValidSaveGame(false);
    }

    private bool canResumeCampaign()
    {
        return MCampaign.ValidSaveGame();
    }

    /// <summary>
    /// Sets up a daily challenge as a local server, with the user as the only lobby member and AI
    /// player slots filling the rest.
    /// </summary>
    void startDailyGame()
    {
        List<sbyte> playerIndices = null;
        List<sbyte> handicaps = null;

        if(playerIndices == null)
        {
            playerIndices = new List<sbyte>();
            handicaps = new List<sbyte>();
        }

        List<MLobbyMember> lobbyMembers = new List<MLobbyMember>();

        // The loop below skips any index equal to teamOfMine, so the AI indices start at 1.
        sbyte teamOfMine = 0;
        MLobbyMember tempMember = new MLobbyMember();
        tempMember.Name = APP.SteamManager.GetUserName;
        tempMember.Gender = (sbyte)AppMain.gApp.GameOptions.playerGender;
        tempMember.IsOwner = true;
        // The user plays with the challenge handicap, while each AI entry below gets the default
        // handicap.
        tempMember.Handicap = (sbyte)APP.infos().Globals.CHALLENGE_HANDICAP;
        tempMember.ID = APP.SteamManager.GetSteamID;
        tempMember.IsReady = true;
        tempMember.TeamNumber = teamOfMine;
        lobbyMembers.Add(tempMember);

        MLobbyEntry lobbySettings = new MLobbyEntry();
        lobbySettings.WantReplayFile = true;
        // The map seed comes from getDailyChallengeSeed rather than being chosen here.
        lobbySettings.Seed = AppMain.getDailyChallengeSeed();

        //fill other spaces for other AI players
        int playerNum = lobbySettings.MaxPlayers - 1;
        while (playerNum > playerIndices.Count)
        {
            sbyte zPlayerIndex = 0;

            for (; teamOfMine == zPlayerIndex || playerIndices.Contains(zPlayerIndex); zPlayerIndex++)
            {
                //find empty index for opponents
            }
            
            playerIndices.Add(zPlayerIndex);
            handicaps.Add((sbyte)APP.infos().Globals.DEFAULT_HANDICAP);
        }

        // playerIndices and handicaps are parallel lists, with one entry per AI slot in the same
        // order.
        APP.NetworkP2P.SetupServer(lobbySettings, lobbyMembers, playerIndices, handicaps, GameModeType.DAILY_CHALLENGE);
        mParent.transitionToGame();
    }
}
