using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using LansaNix;
using LansaNix.Binding;

/// <summary>
/// Bridges one LansaNix view and the C# side: native calls push data to the page through
/// TriggerEvent, and the page's bound methods fan out to every registered IGuiListener in the order
/// they were added.
/// </summary>
public class GuiEventHandler : MonoBehaviour
{
	protected LansaNixView lansaNixView = null;
	protected List<IGuiListener> listeners = new List<IGuiListener>();
	private bool mIsMouseOnUI = false;
	private bool mIsGuiLoaded = false;

	#region TriggerEvents

	/// <summary>
	/// These TriggerEvent calls use lansaNixView, which is only assigned in Start, so calling
	/// them before Start runs throws a NullReferenceException.
	/// </summary>
	public void updateGameStartingScreenData(GameStartingUIData data)
	{
		lansaNixView.View.TriggerEvent("gameStartingScreenData",data);
	}

	public void updateGamePlayerListData(List<GameMemberUIData> data)
	{
		lansaNixView.View.TriggerEvent("gameplayerListData",data);
	}
	#endregion
	
	// Use this for initialization
	void Start ()
	{
		lansaNixView = GetComponent<LansaNixView>();
		lansaNixView.ReceivesInput = true;
		lansaNixView.SupportClickThrough = true;
		if (Version.IsInternalBuild)
		{
			lansaNixView.CorrectGamma = true;
		}
	}
	
	// visibility
	public bool UIVisible
	{
		get { return lansaNixView.enabled; }
		set 
		{
			lansaNixView.enabled = value; 
		}
	}

	public bool UIReceivesInput
	{
		get { return lansaNixView.ReceivesInput; }
		set 
		{
			lansaNixView.ReceivesInput = value; 
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	#region event setup
	// ****Handlers****
	[SolrovioMethod("guiLoaded")]
	protected void guiLoaded()
	{
		// The page can fire guiLoaded more than once. Only the first call sends onGuiLoaded; every
		// later call sends onGuiReloaded, so listeners can resend state the new page has lost.
		if (mIsGuiLoaded == true)
		{
			// call all the listeners and let them know the gui has reloaded so it can reset everything.
			foreach (IGuiListener listener in listeners)
			{
				listener.onGuiReloaded();
			}
		}
		else
		{
			// The flag is set before the listeners run, so a listener that reloads the page from
			// inside onGuiLoaded gets onGuiReloaded on the next call, not a second onGuiLoaded.
			mIsGuiLoaded = true;
			// call all the listeners to let them know that the gui has loaded.
			foreach (IGuiListener listener in listeners)
			{
				listener.onGuiLoaded();
			}
		}
		
	}
	
	/// <summary>
	/// The page reports whether the pointer is over the UI. The value is only cached here and read
	/// back through isMouseOnUI.
	/// </summary>
	[SolrovioMethod("updateIsMouseOnGUI")]
	protected void updateIsMouseOnGUI(bool isMouseOnGUI)
	{
		mIsMouseOnUI = isMouseOnGUI;
	}
	#endregion
	
	public void setCursorState(string cursorState)
	{
		lansaNixView.View.TriggerEvent("setCursorState",cursorState);
	}

	/// <summary>
	/// Metadata is "a,b,c", the same format setUserData writes. A null string or one with a field
	/// count other than three leaves all values at -1. A non-numeric field makes Convert.ToInt32
	/// throw before any listener is called.
	/// </summary>
	[SolrovioMethod("buttonClick")]
	protected void buttonClick(string buttonMetaData)
	{	
		// unpack the userdata from the lansanix
		int userData1=-1, userData2=-1, userData3=-1;
		if (buttonMetaData != null)
		{
			char[] delimiterChars = { ',' };
			string[] data = buttonMetaData.Split(delimiterChars);
			// "1,2" or "1,2,3,4" is treated as no data, and the listeners still receive -1,-1,-1.
			if (data.Length == 3)
			{
				userData1 = Convert.ToInt32(data[0]);
				userData2 = Convert.ToInt32(data[1]);
				userData3 = Convert.ToInt32(data[2]);
			}
		}

		// loop over all the listeners and let them know that a button has been clicked. This is 
		// only done for the top level screen event handler. 
		foreach (IGuiListener listener in listeners)
		{
			listener.onButtonClick(userData1,userData2,userData3);
		}	
	}
	
	/// <summary>
	/// Parses the metadata exactly as buttonClick does, but sends onButtonRightClick.
	/// </summary>
	[SolrovioMethod("buttonRightClick")]
	protected void buttonRightClick(string buttonMetaData)
	{	
		// unpack the userdata from the lansanix
		int userData1=-1, userData2=-1, userData3=-1;
		if (buttonMetaData != null)
		{
			char[] delimiterChars = { ',' };
			string[] data = buttonMetaData.Split(delimiterChars);
			if (data.Length == 3)
			{
				userData1 = Convert.ToInt32(data[0]);
				userData2 = Convert.ToInt32(data[1]);
				userData3 = Convert.ToInt32(data[2]);
			}
		}
		
		// loop over all the listeners and let them know that a button has been clicked. This is 
		// only done for the top level screen event handler. 
		foreach (IGuiListener listener in listeners)
		{
			listener.onButtonRightClick(userData1,userData2,userData3);
		}	
	}
	
	/// <summary>
	/// For hover, the first field is the element type. For example, "2,0,0" gives uiType 2 with
	/// both user values 0.
	/// </summary>
	[SolrovioMethod("Hover")]
	protected void hover(string uiMetaData)
	{	
		// unpack the userdata from the lansanix		
		int uiType=-1, userData1=-1, userData2=-1;
		if (uiMetaData != null)
		{
			char[] delimiterChars = { ',' };
			string[] data = uiMetaData.Split(delimiterChars);		
			if (data.Length == 3)
			{
				uiType = Convert.ToInt32(data[0]);
				userData1 = Convert.ToInt32(data[1]);
				userData2 = Convert.ToInt32(data[2]);
			}
		}
		
		// loop over all the listeners and pass back the type of element we are hovering over and any extra user data. 
		foreach (IGuiListener listener in listeners)
		{
			listener.onHover(uiType,userData1,userData2);
		}	
	}
	
	/// <summary>
	/// The text goes to the listeners unchanged, including null or empty text.
	/// </summary>
	[SolrovioMethod("submitText")]
	protected void submitText(string text)
	{
		// loop over all the listeners and pass back the submitted text.
		foreach (IGuiListener listener in listeners)
		{
			listener.onSubmitText(text);
		}	
	}
	
	[SolrovioMethod("submitTextwithMetaData")]
	protected void submitTextwithMetaData(string uiMetaData, string text)
	{	
		// unpack the userdata from the lansanix		
		int uiType=-1, userData1=-1, userData2=-1;
		if (uiMetaData != null)
		{
			char[] delimiterChars = { ',' };
			string[] data = uiMetaData.Split(delimiterChars);		
			if (data.Length == 3)
			{
				uiType = Convert.ToInt32(data[0]);
				userData1 = Convert.ToInt32(data[1]);
				userData2 = Convert.ToInt32(data[2]);
			}
		}
		
		// loop over all the listeners and pass back the submitted text with the element type and any extra user data. 
		foreach (IGuiListener listener in listeners)
		{
			listener.onSubmitTextwithMetaData(uiType,userData1,userData2,text);
		}	
	}

	/// <summary>
	/// Duplicates are not checked, so adding the same listener twice means it receives every event
	/// twice.
	/// </summary>
	public void addListener(IGuiListener listener)
	{
		listeners.Add(listener);
	}

	public void setText(string name, string text)
	{
		SetTextInfo setTextInfo = new SetTextInfo(name, text);
		lansaNixView.View.TriggerEvent("setText",setTextInfo);
	}
	
	public void setAttribute(string name, string attribute, string text)
	{
		SetAttributeInfo setAttributeInfo = new SetAttributeInfo(name, attribute, text);
		lansaNixView.View.TriggerEvent("setAttribute",setAttributeInfo);
	}

	public void setIcon(string name, string icon)
	{
		SetIconInfo setIconInfo = new SetIconInfo(name, icon);
		lansaNixView.View.TriggerEvent("setIcon", setIconInfo);
	}

	public void setClass(string name, string value)
	{
		SetClassInfo setClassInfo = new SetClassInfo(name, value);
		lansaNixView.View.TriggerEvent("setClass", setClassInfo);
	}

	/// <summary>
	/// Builds the "a,b,c" string that buttonClick, buttonRightClick and hover split back apart. For
	/// example, 1,-1,7 becomes "1,-1,7". Negative values survive the round trip because the
	/// separator is a comma.
	/// </summary>
	public void setUserData(string name, int userData1, int userData2, int userData3)
	{
		string metaData = userData1+","+userData2+","+userData3;
		SetMetaDataInfo setMetaDataInfo = new SetMetaDataInfo(name, metaData);
		lansaNixView.View.TriggerEvent("setMetaData",setMetaDataInfo);
	}
	
	public void setHidden(string name, bool hidden)
	{
		SetHiddenInfo setHiddenInfo = new SetHiddenInfo(name, hidden);
		lansaNixView.View.TriggerEvent("setHidden", setHiddenInfo);
	}
	
	public void setSelected(string name)
	{
		SetSelectedInfo setSelectedInfo = new SetSelectedInfo(name);
		lansaNixView.View.TriggerEvent("setSelected",setSelectedInfo);
	}
	
	public void createInstance(string instanceName, string parentName, string prefix )
	{
		CreateInstanceInfo createInstance = new CreateInstanceInfo(instanceName, parentName, prefix);
		lansaNixView.View.TriggerEvent("createInstance",createInstance);
	}

	/// <summary>
	/// Loading a new page usually causes another guiLoaded call from the page, which arrives here
	/// as onGuiReloaded.
	/// </summary>
	public void loadNewHTML(string fileName)
	{
		lansaNixView.View.Load(fileName);
	}

	public bool isMouseOnUI()
	{
		return mIsMouseOnUI;
	}

	public void showOptionsMenu(UIOptionsScreenData optionsMenuData)
	{
		// The screen type goes as a string so the page can tell which menu the data belongs to.
		lansaNixView.View.TriggerEvent("showOptionsMenu", optionsMenuData, ScreenType.GAME_MENU.ToString());
	}

	public void closeOptionsMenu()
	{
		lansaNixView.View.TriggerEvent("closeOptionsMenu");
	}

	public void showSettingsMenu(OptionsScreenUIData settingsMenuData)
	{
		lansaNixView.View.TriggerEvent("showSettingsMenu", settingsMenuData, ScreenType.SETTINGS.ToString());
	}

	public void closeSettingsMenu()
	{
		lansaNixView.View.TriggerEvent("closeSettingsMenu");
	}

	public void OpenPopup(UIPopupData popupData)
	{
		lansaNixView.View.TriggerEvent("openPopup", popupData, ScreenType.POPUP.ToString());
	}

	public void ClosePopup(ScreenType screenType)
	{
		lansaNixView.View.TriggerEvent("closePopup", screenType.ToString());
	}

	#region TriggerEvents

	/// <summary>
	/// The runtime type name is sent as the second argument, so the page can route each
	/// partial-update overload by its type name.
	/// </summary>
	public void updatePartialData(UIMouseoverData data)
	{
		lansaNixView.View.TriggerEvent("updatePartialData",data,data.GetType().ToString());
	}

	public void updateCampaignData(CampaignUIData data)
	{
		lansaNixView.View.TriggerEvent("updateScreenData",data);
	}

	public void updateCampaignResultsData(CampaignUIResultsData data)
	{
		lansaNixView.View.TriggerEvent("updateScreenData", data);
	}

	public void updatePartialData(CampaignUIMouseoverData data)
	{
		lansaNixView.View.TriggerEvent("updatePartialData",data,data.GetType().ToString());
	}

	public void updateCampaignStartData(CampaignUIStartData data)
	{
		lansaNixView.View.TriggerEvent("updateStartScreenData",data);
	}

	public void updateCampaignStartMouseoverData(UIMouseoverData data)
	{
		lansaNixView.View.TriggerEvent("updateMouseoverData",data);
	}

	public void updateCreateLobbyScreenData(CreateLobbyScreenUIData data)
	{
		lansaNixView.View.TriggerEvent("updateScreenData",data);
	}

	public void updateCreateLobbyOptionsData(UICreateLobbyData data)
	{
		lansaNixView.View.TriggerEvent("updateScreenData", data);
	}

	public void updatePartialData(UICreateLobbyData data)
	{
		lansaNixView.View.TriggerEvent("updatePartialData", data, data.GetType().ToString());
	}

	public void updateFindCreateLobbyScreenData(FindCreateLobbyScreenUIData data)
	{
		lansaNixView.View.TriggerEvent("updateScreenData",data);
	}

	public void updatePartialData(FindCreateLobbyScreenUIData data)
	{
		lansaNixView.View.TriggerEvent("updatePartialData",data,data.GetType().ToString());
	}

	public void updatePartialData(UILobbyList data)
	{
		lansaNixView.View.TriggerEvent("updatePartialData",data,data.GetType().ToString());
	}

	public void updatePartialData(UILobbyFilterOptions data)
	{
		lansaNixView.View.TriggerEvent("updatePartialData",data,data.GetType().ToString());
	}

	public void updateSinglePlayerMenuData(SinglePlayerMenuUIData data)
	{
		lansaNixView.View.TriggerEvent("updateSinglePlayerMenuData",data);
	}

	public void updateSinglePlayerData(SinglePlayerUIData data)
	{
		lansaNixView.View.TriggerEvent("updateScreenData",data);
	}

	public void updateTutorialScreenData(TutorialScreenUIData data)
	{
		lansaNixView.View.TriggerEvent("updateScreenData", data);
	}

	public void updateOptionsScreenData(OptionsScreenUIData data)
	{
		lansaNixView.View.TriggerEvent("updateScreenData",data);
	}
	#endregion
}
