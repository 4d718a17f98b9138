/*
 * Unity component that runs tutorial steps, each made of a check delegate, an execute delegate and
 * a completion state. Start builds the list with one opening step. The first Update fetches the
 * game client, registers this object as a game event listener and sets isReady. Each later Update
 * runs at most one step: the first incomplete step whose check passes. A step becomes COMPLETED
 * only when its execute returns true, so a false return lets it run again on a later frame.
 */
using System.Linq;


using UnityEngine;

using OffworldInterfaces;
using System.Collections.Generic;

public class TutorialSystem : MonoBehaviour, IGameEventListener
{
    AppMain APP;
    IGameClient game;
    List<TutorialCheck> tutorialChecks;

    /// <summary>
    /// Stays false until firstUpdate has assigned game, which the step checks read.
    /// </summary>
    bool isReady = false;

    class TutorialCheck
    {
        public TutorialState state;
        public checkFunction check;
        public executeFunction execute;

        public TutorialCheck( TutorialState state, checkFunction check, executeFunction execute )
        {
            this.state = state;
            this.check = check;
            this.execute = execute;
        }
    }

    public delegate bool checkFunction( );
    public delegate bool executeFunction( );

    enum TutorialState
    {
        INCOMPLETE,
        COMPLETED
    }

    bool isFirstUpdate = true;
    int lastTurnChecked = -1;

    bool StartGameCheck()
    {
        // Passes while lastTurnChecked is still -1 and the turn count is non-negative. It
        // dereferences game, so it may run only after firstUpdate.
        return lastTurnChecked == -1 && game.getTurnCount() >= 0;
    }

    bool StartGameExecute()
    {
        List< UIButton > buttons = new List< UIButton >();

        buttons.Add(new UIButton("Sure!", null, GuiUtils.buildActionInfo((int)ItemType.CLOSE_CHARACTER_DIALOG)));

        // Opens a character dialog whose single button sends CLOSE_CHARACTER_DIALOG.
        APP.HUDListener.showCharacterScreen("images/character/badDrawing.png", 
            "Yet another kid trying to get rich. Alright, let's go.", 
            buttons);

        // Returning true marks this step COMPLETED, so the intro dialog is shown only once.
        return true;
    }

    void Start()
    {
        APP = AppMain.gApp;
        tutorialChecks = new List<TutorialCheck>();
        // Order in this list decides priority, because Update takes the first incomplete step
        // whose check passes.
        tutorialChecks.Add(new TutorialCheck(TutorialState.INCOMPLETE, StartGameCheck, StartGameExecute));
    }

    void Update()
    {
        // The game client is looked up on the first Update rather than in Start, and the flag
        // ensures the lookup and listener registration happen only once.
        if(isFirstUpdate)
        {
            firstUpdate();
            isFirstUpdate = false;
        }

        if(!isReady)
        {
            return;
        }

        // FirstOrDefault() returns null when no incomplete check passes. The check found here is
        // executed and, once execution succeeds, its state is set to COMPLETED.
        TutorialCheck check = tutorialChecks.FirstOrDefault(loopCheck => loopCheck.state == TutorialState.INCOMPLETE && loopCheck.check());
        if(check != null && check.execute())
        {
            check.state = TutorialState.COMPLETED;
        }
    }

    void firstUpdate()
    {
        game = APP.gameClient( );
        game.gameEventsClient().addGameEventListener( this );
        isReady = true;
    }

    /// <summary>
    /// IGameEventListener callbacks; every one here is empty.
    /// </summary>
    public void onSabotageEvent( GameEventSabotage sabotageEvent ) { }
    public void onHQFoundEvent( GameEventHQFound hqEvent ) { }
    public void onHQUpgradeEvent( GameEventHQUpgrade hqEvent ) { }
    public void onHQFoundResourcePoppedEvent( GameEventHQFoundResourcePopped hqEvent ) { }
    public void onBuildingPlacedEvent( GameEventBuildingPlaced buildingEvent ) { }
    public void onBuildingConstructionStartedEvent( GameEventBuildingConstructionStarted buildingConstructionStartedEvent ) { }
    public void onBuildingConstructedEvent( GameEventBuildingConstructed buildingConstructedEvent ) { }
    public void onNewUnitEvent( GameEventNewUnit newUnitEvent ) { }
    public void onAuctionEvent( GameEventAuction auctionEvent ) { }
    public void onTileDiscoveredEvent( GameEventTileDiscovered tileDiscoveredEvent ) { }
    public void onResourceTradedEvent( GameEventResourceTraded resourceTradedEvent ) { }
    public void onBlackMarketOpenEvent( GameEventBlackMarketOpen blackMarketOpenEvent ) { }
    public void onMessageEvent( GameEventMessage messageEvent ) { }
    public void onOrderCompleteEvent( GameEventOrderComplete orderCompleteEvent ) { }
    public void onStockPurchaseEvent( GameEventStockPurchase stockPurchaseEvent ) { }
    public void onStockSoldEvent( GameEventStockSold stockSoldEvent ) { }
    public void onScanEvent( GameEventScan scanEvent ) { }
    public void onColonyStockBoughtEvent( GameEventColonyStockBought boughtEvent ) { }
    public void onSpeedChangeEvent( GameEventSpeedChange speedChange ) { }
    public void onPlayerWinLoseEvent( GameEventPlayerWinLose winLoseEvent ) { }
}
