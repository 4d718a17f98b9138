/*
 * Runs the multiplayer waiting screen shown before a match starts. Begin resets state, loads the
 * page and takes a first snapshot of the player list. FixedUpdate polls the P2P network and either
 * loads the main game, returns to the multiplayer menu, or refreshes the list when it changes.
 * Update sends whatever is marked dirty to the page through eventHandler. Neither update does
 * anything until onGuiLoaded or onGuiReloaded sets the loaded flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LansaNix;
using LansaNix.Binding;
using LitJson;
using System;
using Steamworks;

public class GameStartingScreenListener : BaseScreenListener
{
	private AppMain APP;
	private bool mInfoDirty = true;
	private bool mGamePlayerDirty = true;
	private bool mMouseoverDirty = true;
	/// <summary>
	/// Set once a transition starts, so FixedUpdate stops polling and cannot start a second scene
	/// load or menu switch.
	/// </summary>
	private bool leavingGameStartingScreen = false;

	private GameStartingUIData mData;
	private List<GameMemberUIData> mGamePlayers = null;
	private UIMouseoverData mMouseoverData;
	private bool mSolrovioIsLoaded =false;
	private UIObjectCostInfo[] tooltips;
	private GameStartingUIItem mHighlightItem = GameStartingUIItem.NONE;
	
 	private enum GameStartingUIItem
	{
		NONE = -1,
		GAME_PLAYER,
		CANCEL,
		NUM_ITEMS
	}

	private UIObjectCostInfo[] buildTooltips()
	{
		// Sized NUM_ITEMS+1 = 3 because slot 0 holds the empty tooltip for NONE.
		return new UIObjectCostInfo[(int)GameStartingUIItem.NUM_ITEMS+1] {
			new UIObjectCostInfo(null, null),
			new UIObjectCostInfo(TEXT("TEXT_GAMESTARTING_GAME_PLAYER"), TEXT("TEXT_GAMESTARTING_GAME_PLAYER_TT_DESC")),
			new UIObjectCostInfo(TEXT("TEXT_GAMESTARTING_CANCEL"), TEXT("TEXT_GAMESTARTING_CANCEL_TT_DESC")),
		};
	}
	
	public override void Begin(MainScreenListener parent)
	{
		APP = AppMain.gApp;
		tooltips = buildTooltips();
		leavingGameStartingScreen = false;
		mGamePlayers = null;
		mSolrovioIsLoaded =false;
		mInfoDirty = true;
		mGamePlayerDirty = true;
		mMouseoverDirty = true;
		mHighlightItem = GameStartingUIItem.NONE;
		
		SetSolrovio("coui://uiresources/MarsGameUI/gameStarting.html");
		mParent = parent;
		// mGamePlayers must be non-null before FixedUpdate runs its SequenceEqual comparison.
		mGamePlayers = GetPlayerList();
	}
	
	// Update is called once per frame
	public void Update ()
	{	
		if(!SolrovioIsReady())
		{
			return;
		}
		
		// build the data that is going to send to the gui
		if(mInfoDirty)
		{
			BuildGameStartingData();
			eventHandler.updateGameStartingScreenData(mData);
			mInfoDirty = false;
		}
		if(mGamePlayerDirty)
		{
			eventHandler.updateGamePlayerListData(mGamePlayers);
			mGamePlayerDirty = false;
		}
		
		if(mMouseoverDirty)
		{
			eventHandler.updatePartialData(GetMouseoverData());
			mMouseoverDirty = false;
		}
	}
	
	public override void FixedUpdate()
	{
		//try go into the main game, if everything is good.
		if(leavingGameStartingScreen)
		{
			return;
		}
		
		if(!SolrovioIsReady())
		{
			return;
		}

		if (APP.NetworkP2P.GameReadyToStart())
		{
			leavingGameStartingScreen = true;
			// With one active player left and no AI wanted, the match is abandoned instead of
			// loaded.
			if(APP.NetworkP2P.ConnectionData.NumActivePlayers < 2 && !APP.NetworkP2P.GetLobbySettings().WantAIplayers)
			{
				Debug.Log("Not enough player's left in the game then return to the multiplayer screen");
				ExitToMulitplayerMenu();
			}
			else
			{
				APP.LoadMainGameScene();	
			}

		}
		else if (APP.NetworkP2P.LostConnect())
		{
			leavingGameStartingScreen = true;
			Debug.LogError("Lost connection or server ended the game, going back to the main menu");
			ExitToMulitplayerMenu();
		}else {
			//update the list of players and state.
			List<GameMemberUIData> tempPlayerList = GetPlayerList();
			// The struct entries are compared field by field, so any change in order, name or
			// state resends the list.
			if( !mGamePlayers.SequenceEqual(tempPlayerList))
			{
				mGamePlayers = tempPlayerList;
				mGamePlayerDirty = true;
			}
		}
	}

	private void ExitToMulitplayerMenu()
	{
		APP.IsTachyonMatch = false;
		APP.GameMode = GameModeType.NONE;
		APP.NetworkP2P.AssignP2PObject(APP.SteamManager);
		// Resets the match mode and reassigns the P2P object to the Steam manager before switching
		// screens.
		mParent.SwitchScreens(MainScreenListener.MenuScreen.Multiplayer);
	}

	private void BuildGameStartingData()
	{
		mData = new GameStartingUIData();
		mData.title = TEXT("TEXT_GAMESTARTING_TITLE");
		// The button carries CANCEL as its first user data value, which onButtonClick casts back
		// to the enum.
		mData.buttonCancel.set(TEXT("TEXT_GAMESTARTING_CANCEL"), null, GuiUtils.buildActionInfo((int)GameStartingUIItem.CANCEL), null);
		// GetMouseoverData writes into this object, so it must exist first. Update checks
		// mInfoDirty before mMouseoverDirty, and both start true, so the object is built before it
		// is read.
		mMouseoverData = new UIMouseoverData();
	}
	
	private List<GameMemberUIData> GetPlayerList()
	{
		List<GameMemberUIData> playerList = new List<GameMemberUIData>();
		// IDs follow list position: ready clients come first, then pending ones. For example, two
		// ready and one pending get IDs 0, 1 and 2.
		int playerID = 0;
		foreach(string playerName in APP.NetworkP2P.ConnectionData.ActiveReadyClientNames)
		{
			GameMemberUIData data = new GameMemberUIData ();
			data.ID = playerID;
			data.name = playerName;
			data.state = TEXT("TEXT_GAMESTARTING_LAUNCHED");
			playerList.Add(data);
			playerID++;
		}
		
		foreach(string playerName in APP.NetworkP2P.ConnectionData.ActivePendingClients)
		{
			GameMemberUIData data = new GameMemberUIData ();
			data.ID = playerID;
			data.name = playerName;
			data.state = TEXT("TEXT_GAMESTARTING_WAITING");
			playerList.Add(data);
			playerID++;
		}
		
		return playerList;
	}
	
	private UIMouseoverData GetMouseoverData()
	{
		// The tooltip index is shifted by one, so NONE (-1) reads slot 0 and CANCEL (1) reads slot
		// 2.
		mMouseoverData.highlight = tooltips[(int)mHighlightItem+1];			
		return mMouseoverData;
	}
	
	private void SetHighlighted(GameStartingUIItem item, int data1, int data2)
	{
		mHighlightItem = item;
		mMouseoverDirty = true;
	}
	private bool SolrovioIsReady()
	{
		return mSolrovioIsLoaded;
	}
	
	public override void onGuiLoaded()
	{	
		mSolrovioIsLoaded = true;
	}
	
	public override void onGuiReloaded()
	{
		// A reload rebuilds and resends the screen data; the player list and mouseover are resent
		// only if already dirty.
		mInfoDirty = true;	
		mSolrovioIsLoaded = true;
	}
	
	public override void onButtonClick(int userData1, int userData2, int userData3)
	{
		GameStartingUIItem itemID = (GameStartingUIItem) userData1;
		switch (itemID)
		{
		case GameStartingUIItem.GAME_PLAYER:
			break;
		case GameStartingUIItem.CANCEL:
			// Leaves the joining game and clears observer status, then takes the same exit path
			// used for a lost connection.
			APP.NetworkP2P.LeaveJoiningGame();
			APP.IsObserver = false;
			ExitToMulitplayerMenu();
			break;
		}
	}
	
	public override void onHover(int userData1, int userData2, int userData3)
	{				
		SetHighlighted((GameStartingUIItem)userData1, userData2, userData3);
	}
}
