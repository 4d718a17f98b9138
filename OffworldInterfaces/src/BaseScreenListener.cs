/*
 * Loads an HTML page into the LansaNixView on the main camera and gives subclasses empty virtual
 * hooks for UI and Steam lobby events. The view is found on Camera.main the first time it is
 * needed and then cached. SetSolrovio binds the GuiEventHandler and the page, and
 * setSolrovioEnabled turns rendering and input on or off together. Unity's parameterless Start
 * forwards to Init, so a subclass does its setup by overriding Init.
 */
using UnityEngine;
using Steamworks;
using System.Collections.Generic;
/// <summary>
/// Base class for HTML menu screens on the main camera's LansaNix view; subclasses override the
/// empty UI and Steam lobby callbacks they need.
/// </summary>
public class BaseScreenListener : IxretecEventHandlerMonoBehavior
{
  protected GuiEventHandler eventHandler;
  protected MainScreenListener mParent;

  private LansaNixView lansaNixView;

  /// <summary>
  /// A main camera must exist on the first read, because Camera.main is used without a check. Once
  /// a view is found it is reused until the field is null again.
  /// </summary>
  protected LansaNixView mLansaNixView
  {
    get
    {
      if (lansaNixView == null)
        lansaNixView = Camera.main.GetComponent<LansaNixView>();
      return lansaNixView;
    }
  }

  void Start()
  {
    Init();
  }

  /// <summary>
  /// Does its own lookup and ignores the cache. Returns true only when the main camera has a
  /// LansaNixView whose View is non-null.
  /// </summary>
  public static bool IsLansaNixInitialized()
  {
    LansaNixView lansaNixView = Camera.main.GetComponent<LansaNixView>();
    return ((lansaNixView != null) && (lansaNixView.View != null));
  }
  
  /// <summary>
  /// A different page name is assigned to the view. If the name is unchanged, Reload(true) is
  /// called instead of reassigning the same value.
  /// </summary>
  protected void SetSolrovio(string HTMLpage)
  {
    if (Camera.main == null)
    {
      Debug.LogError("Unable to find main camera object");
      return;
    }

    // This is fetched before the view check, so eventHandler is still set when the view lookup
    // fails.
    eventHandler = Camera.main.GetComponent<GuiEventHandler>();

    if (mLansaNixView == null)
    {
      Debug.LogError("Unable to find Solrovio component: LansaNixView");
      return;
    }

    if (mLansaNixView.Page != HTMLpage)
      mLansaNixView.Page = HTMLpage;
    else
      mLansaNixView.Reload(true);
  }

  public void setSolrovioEnabled(bool enabled)
  {
    if (mLansaNixView != null)
    {
      // Both the component and its ReceivesInput flag take the same value, so one call hides the
      // view and stops it taking input.
      mLansaNixView.enabled = enabled;
      mLansaNixView.ReceivesInput = enabled;
    }
  }

  /// <summary>
  /// The default returns the Camera on this object, or null if it has none.
  /// </summary>
  public virtual Camera getCamera()
  {
    return GetComponent<Camera>();
  }

  public virtual void Start(MainScreenListener parent) { }
  public virtual void Begin(MainScreenListener parent) { }
  /// <summary>
  /// Runs once from Unity's Start, so this is where per-screen setup belongs.
  /// </summary>
  public virtual void Init() { }
  public virtual void End() { }
  public virtual void FixedUpdate() { }
  public virtual void OnGUI() { }

  protected bool canShowReplay()
  {
    return ReplayFile.ValidReplayFileForPlayback();
  }

  //Steam Callbacks Virtual functions ------------------------------------
  public virtual void OnPersonaStateChanged(PersonaStateChange_t stateChange) { }
  public virtual void OnLobbyChatMessage(MLobbyChatMessage lobbyChatMessage) { }
  public virtual void OnLobbyChatUpdate(MLobbyChatUpdate lobbyChatUpdate) { }
  public virtual void OnLobbyCreated() { }
  public virtual void OnLobbyEntered(bool result) { }
  public virtual void OnGetLobbyList(List<MLobbyEntry> lobbyList) { }
  public virtual void OnLobbyDataUpdate(LobbyDataUpdate_t result) { }
  public virtual void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t request) { }
  public virtual void OnFriendLobbyInvite(LobbyInvite_t result) { }
  //Steam Callbacks Virtual functions ------------------------------------

  public virtual void onGuiLoaded() { }
  public virtual void onGuiReloaded() { }
  public virtual void onButtonClick(int userData1, int userData2, int userData3) { }
  public virtual void onButtonRightClick(int userData1, int userData2, int userData3) { }
  public virtual void onHover(int userData1, int userData2, int userData3) { }
  public virtual void onSubmitText(string text) { }
  public virtual void onSubmitTextwithMetaData(int userData1, int userData2, int userData3, string text) { }
  public virtual void ShowPopup(string title, string body, string button) { }

  public virtual void setCursorState(string cursorState) { }
  public virtual void onInviteFriends(int index) { }
}
