/*
 * Holds the app, HUD listener, screen type and popup flag for each HUD screen, and defines two
 * screens: chat entry and the "colony abandoned" loss screen. The HUD listener drives a screen
 * through its hooks (load, key input, clicks, submitted text, popup results); closing a screen
 * asks the listener to pop it, and popups are first closed on the HTML side through the event
 * handler. The loss screen sends its data to the web view on load, hides map overlays during a
 * camera animation, and restores them only when it closes after a one-second minimum.
 * HUDEventHandler forwards each game event to the web view under a fixed event name.
 */
using System.Collections.Generic;
using System.Linq;
using LansaNix.Binding;
using UnityEngine;

public abstract class BaseGameScreenOld : TextHelpers
{
	public BaseGameScreenOld(HUDListener listener, ScreenType screenType, bool isPopup)
	{
		this.APP = AppMain.gApp;
		this.listener = listener;
		this.screenType = screenType;
		this.isPopup = isPopup;
	}

	public ScreenType getType()
	{
		return this.screenType;
	}

	/// <summary>
	/// Screens block camera input unless a subclass overrides this to return false.
	/// </summary>
	public virtual bool isCameraInputDisabled()
	{
		return true;
	}

	public virtual CameraOffsetType getCameraOffsetType()
	{
		return CameraOffsetType.USE_PARENT_SETTING;
	}

	/// <summary>
	/// Popups are closed on the HTML side first, then the listener is asked to pop the screen;
	/// non-popups skip the first step.
	/// </summary>
	public virtual void closeScreen()
	{
		if (this.isPopup)
		{
			this.listener.getEventHandler().ClosePopup(this.screenType);
		}
		this.listener.requestPopScreen();
	}

	public virtual void onClick(GuiActionInfo actionInfo)
	{
	}

	public virtual void onToggleChange(bool newValue, GuiActionInfo actionInfo)
	{
	}

	public virtual void onSliderChanged(float newValue, GuiActionInfo actionInfo)
	{
	}

	public virtual void processButtonClick(int userData1, int userData2, int userData3)
	{
	}

	public abstract void update();

	public abstract void loadScreen();

	public abstract void processKeyInput();

	public abstract void processRightButtonClick(int userData1, int userData2, int userData3);

	public abstract void processPopupResult(int popupID, int userData1, int userData2, int userData3);

	public abstract void processSubmitText(string text);

	protected AppMain APP;
	protected HUDListener listener;
	/// <summary>
	/// Placeholder until the constructor, which always replaces it with the passed type.
	/// </summary>
	protected ScreenType screenType = ScreenType.NUM_SCREENS;
	protected bool isPopup;
}

public class ChatScreen : BaseGameScreenOld
{
	public ChatScreen(HUDListener listener) : base(listener, ScreenType.CHAT, true)
	{
		this.listener = listener;
	}

	public override void processKeyInput()
	{
		// Escape reacts on key press but Return on key release, so the Return press that submits
		// text is not the same event that closes the screen.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Return))
		{
			this.closeScreen();
		}
	}

	public override void processButtonClick(int userData1, int userData2, int userData3)
	{
	}

	public override void processRightButtonClick(int userData1, int userData2, int userData3)
	{
	}

	public override void processSubmitText(string text)
	{
		// Null or empty text is dropped, so no empty chat messages are sent, shown or sounded.
		if (!string.IsNullOrEmpty(text))
		{
			// The local player's index in the peer-to-peer connection data, from the local network
			// ID, is cast straight to PlayerType, so both must use the same ordering.
			OffworldInterfaces.PlayerType playerType = (OffworldInterfaces.PlayerType)this.APP.NetworkP2P.ConnectionData.FindPlayerIndex(this.APP.NetworkP2P.GetMyID());
			// The message is sent over the network, added to the local chat log and given a chat
			// sound for the active player.
			MNetwork.SendChatMessage(playerType, text);
			this.listener.addChatMessage(playerType, text);
			this.listener.GetHUDAudio().PlayChatSound(this.APP.getActivePlayer());
		}
	}

	public override void loadScreen()
	{
	}

	public override void update()
	{
	}

	public override void processPopupResult(int popupID, int userData1, int userData2, int userData3)
	{
	}
}

public class ColonyAbandonedLoseGameScreen : BaseGameScreenOld
{
	public ColonyAbandonedLoseGameScreen(HUDListener listener) : base(listener, ScreenType.ABANDONED_COLONY_LOSS, true)
	{
		this.realLoadTime = Time.unscaledTime;
	}

	public override void processKeyInput()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return))
		{
			this.closeScreen();
		}
	}

	public override void processButtonClick(int userData1, int userData2, int userData3)
	{
		this.closeScreen();
	}

	public override void processRightButtonClick(int userData1, int userData2, int userData3)
	{
		this.closeScreen();
	}

	public override void processSubmitText(string text)
	{
	}

	public override void loadScreen()
	{
		string headerText = "Colony Abandoned";
		string messageText = "All players have lost";
		List<UIButton> list = new List<UIButton>();
		// The button carries action info (0, 0, 0), but processButtonClick ignores its user data
		// and closes on any click.
		UIButton uibutton = new UIButton(TextHelpers.TEXT("TEXT_WINLOSE_CONTINUE"), string.Empty, GuiUtils.buildActionInfo(0, 0, 0), string.Empty);
		list.Add(uibutton);
		UIColonyAbandonedLoseScreen loseScreenInfo = new UIColonyAbandonedLoseScreen(headerText, messageText, list);
		this.listener.getEventHandler().showColonyAbandonedLoseScreen(loseScreenInfo);
		// Sending the screen data comes first; the camera animation and the overlay hiding follow.
		this.setupCameraAnimation();
	}

	private void setupCameraAnimation()
	{
		MMainCameraAnimation winGameCameraAnimation = this.listener.mWinGameCameraAnimation;
		// Picks the first tile whose module is the global start module as the camera's look-at
		// target. First throws if no tile matches rather than returning null.
		OffworldInterfaces.ITileClient tileClient = (from tile in this.APP.gameClient().tileClientAll()
		where tile.getModule() == this.APP.infos().Globals.START_MODULE
		select tile).First<OffworldInterfaces.ITileClient>();
		if (tileClient != null)
		{
			winGameCameraAnimation.TargetLookAt = tileClient.getWorldPosition();
			this.listener.GetMainCamera().TargetAnimation = winGameCameraAnimation;
			// The current overlay and selection visibility is saved before being hidden so that
			// endCameraAnimation can put back the exact prior state.
			this.previousResourcesVisible = this.APP.GameRenderer.ResourcesVisible;
			this.previousHexGridVisible = this.APP.GameRenderer.HexGridVisible;
			this.previousWorldTextVisible = this.APP.GameRenderer.WorldTextVisible;
			this.previousSelectionVisible = this.listener.getSelectionManager().SelectionVisible;
			this.APP.GameRenderer.ResourcesVisible = false;
			this.APP.GameRenderer.HexGridVisible = false;
			this.APP.GameRenderer.WorldTextVisible = false;
			this.listener.getSelectionManager().SelectionVisible = false;
		}
	}

	private void endCameraAnimation()
	{
		// If setupCameraAnimation never saved anything, the fields still hold their default of
		// true, so every overlay and the selection are made visible.
		this.APP.GameRenderer.ResourcesVisible = this.previousResourcesVisible;
		this.APP.GameRenderer.HexGridVisible = this.previousHexGridVisible;
		this.APP.GameRenderer.WorldTextVisible = this.previousWorldTextVisible;
		this.listener.getSelectionManager().SelectionVisible = this.previousSelectionVisible;
	}

	/// <summary>
	/// Replaces the base close: the listener moves to the post-game screen instead, then the
	/// overlays are restored and the camera animation is cleared. Calls that come too early are
	/// ignored without any effect.
	/// </summary>
	public override void closeScreen()
	{
		if (this.canExitScreen())
		{
			this.listener.PopAndShowNextScreen(ScreenType.POST_GAME);
			this.endCameraAnimation();
			this.listener.GetMainCamera().targetAnimation = null;
		}
	}

	private bool canExitScreen()
	{
		// Example: loaded at unscaled time 10.0 with waitTime 1, exit is allowed only once the
		// time passes 11.0. Unscaled time keeps the delay running while game time is paused or
		// slowed.
		return Time.unscaledTime - this.waitTime > this.realLoadTime;
	}

	public override void update()
	{
	}

	public override void processPopupResult(int popupID, int userData1, int userData2, int userData3)
	{
	}

	public override CameraOffsetType getCameraOffsetType()
	{
		// Centers the camera for this screen instead of taking the parent's offset.
		return CameraOffsetType.CENTERED;
	}

	/// <summary>
	/// Unscaled time at construction, the start of the exit delay.
	/// </summary>
	private float realLoadTime;

	/// <summary>
	/// Seconds the screen must stay open before a key press or click can close it.
	/// </summary>
	private float waitTime = 1f;

	private bool previousResourcesVisible = true;

	private bool previousHexGridVisible = true;

	private bool previousWorldTextVisible = true;

	private bool previousSelectionVisible = true;
}

/// <summary>
/// Each method forwards one game event to the LansaNix web view under a fixed event name. Those
/// names must match the listeners registered on the HTML side.
/// </summary>
public class HUDEventHandler : GuiEventHandler
{
	public HUDEventHandler()
	{
	}

	public void openResourcePanel(string shortResourceName)
	{
		this.lansaNixView.View.TriggerEvent<string>("openResourcePanel", shortResourceName);
	}

	public void closeAllResourcePanels()
	{
		// Events with no payload pass an empty argument array.
		this.lansaNixView.View.TriggerEvent("closeAllResourcePanels", new object[0]);
	}

	public void UpdateGameData(UIGameData gameData)
	{
		this.lansaNixView.View.TriggerEvent<UIGameData>("updateGameData", gameData);
	}

	public void updateResourceTab(UIResourceTab data)
	{
		// The payload's runtime type name goes along as a second argument, so the HTML side can
		// tell payload kinds apart. A null data argument throws on GetType before the event is
		// sent.
		this.lansaNixView.View.TriggerEvent<UIResourceTab, string>("updateResourceData", data, data.GetType().ToString());
	}

	public void updateConstructionTab(UIConstructionTab data)
	{
		// Construction data goes out under the generic "updatePartialData" event, set apart only
		// by the type name.
		this.lansaNixView.View.TriggerEvent<UIConstructionTab, string>("updatePartialData", data, data.GetType().ToString());
	}

	public void updateEspionageTab(UIEspionageTab data)
	{
		this.lansaNixView.View.TriggerEvent<UIEspionageTab, string>("updateHackerArrayFlyout", data, data.GetType().ToString());
	}

	public void updatePatentTab(UIPatentTab data)
	{
		this.lansaNixView.View.TriggerEvent<UIPatentTab, string>("updatePatentLabFlyout", data, data.GetType().ToString());
	}

	public void updateResearchTab(UIResearchTab data)
	{
		this.lansaNixView.View.TriggerEvent<UIResearchTab, string>("updateEngineeringLabFlyout", data, data.GetType().ToString());
	}

	public void updateOffworldTab(UIOffworldTab data)
	{
		this.lansaNixView.View.TriggerEvent<UIOffworldTab, string>("updateOffworldMarketFlyout", data, data.GetType().ToString());
	}

	public void InitGameData(UIInitGameData initGameData)
	{
		this.lansaNixView.View.TriggerEvent<UIInitGameData>("initGameData", initGameData);
	}

	public void sendAlertMessage(string message, string icon, string color)
	{
		this.lansaNixView.View.TriggerEvent<string, string, string>("sendAlertMessage", message, icon, color);
	}

	public void changeGameState(string strNewGameState)
	{
		this.lansaNixView.View.TriggerEvent<string>("changeGameState", strNewGameState);
	}

	public void showResourceBuildingScreen(UIResourceBuildingScreenData resourceBuildingData)
	{
		// The enum name of the screen type (e.g. "RESOURCE_BUILDING") is sent as the second
		// argument so the page knows which screen the data is for.
		this.lansaNixView.View.TriggerEvent<UIResourceBuildingScreenData, string>("showResourceBuildingScreen", resourceBuildingData, ScreenType.RESOURCE_BUILDING.ToString());
	}

	public void ShowChatScreen(UIChatScreenData chatScreenData)
	{
		// Passes the chat screen's enum name as the screen identifier, as done for the resource
		// building screen.
		this.lansaNixView.View.TriggerEvent<UIChatScreenData, string>("showChatScreen", chatScreenData, ScreenType.CHAT.ToString());
	}

	public void ShowPostGameScreen(UIPostGameScreenData postGameScreenData)
	{
		this.lansaNixView.View.TriggerEvent<UIPostGameScreenData>("showPostGameScreen", postGameScreenData);
	}

	public void closeBuildMenu()
	{
		this.lansaNixView.View.TriggerEvent("closeBuildMenu", new object[0]);
	}

	public void sendMessage(string zMessage, string zActionInfo)
	{
		// Both the message text and its action info go as strings under the "addMessage" event.
		this.lansaNixView.View.TriggerEvent<string, string>("addMessage", zMessage, zActionInfo);
	}

	public void showQuarterlyReport(UIQuarterlyReport quarterlyReport)
	{
		this.lansaNixView.View.TriggerEvent<UIQuarterlyReport>("showQuarterlyReport", quarterlyReport);
	}

	public void hideQuarterlyReport()
	{
		this.lansaNixView.View.TriggerEvent("hideQuarterlyReport", new object[0]);
	}

	public void showScanMouseover(UIScanMouseover scanMouseover)
	{
		this.lansaNixView.View.TriggerEvent<UIScanMouseover>("showScanMouseover", scanMouseover);
	}

	public void showFoundOrderMouseover(UIFoundOrderMouseoverInfo foundOrderMouseover)
	{
		this.lansaNixView.View.TriggerEvent<UIFoundOrderMouseoverInfo>("showFoundOrderMouseover", foundOrderMouseover);
	}

	public void showWinScreen(UIWinScreenData winScreenInfo)
	{
		this.lansaNixView.View.TriggerEvent<UIWinScreenData>("showWinScreen", winScreenInfo);
	}

	public void showLoseScreen(UILoseScreenData loseScreenInfo)
	{
		this.lansaNixView.View.TriggerEvent<UILoseScreenData>("showLoseScreen", loseScreenInfo);
	}

	public void showColonyAbandonedLoseScreen(UIColonyAbandonedLoseScreen loseScreenInfo)
	{
		this.lansaNixView.View.TriggerEvent<UIColonyAbandonedLoseScreen>("showColonyAbandonedLoseScreen", loseScreenInfo);
	}

	public void showCharacterScreen(UICharacterScreenData characterScreenInfo)
	{
		this.lansaNixView.View.TriggerEvent<UICharacterScreenData>("showCharacterScreen", characterScreenInfo);
	}

	public void hideCharacterScreen()
	{
		this.lansaNixView.View.TriggerEvent("hideCharacterScreen", new object[0]);
	}
}
