using UnityEngine;

/// <summary>
/// Multiplayer menu: find or create a lobby, ask the matchmaker for a quick match (plain or on a
/// hosted server), and the player's quick-match wins and losses once the matchmaker has sent them.
/// </summary>
public class MultiplayerScreenListener : BaseScreenListener
{
    /// <summary>
    /// NONE = -1 makes FIND_LOBBY 0. These values travel in GuiActionInfo.data1 and are read back
    /// in OnClick.
    /// </summary>
    enum MultiplayerScreenUIItem
    {
        NONE = -1,
        FIND_LOBBY,
        CREATE_LOBBY,
        QUICK_MATCH,
        HOSTED_QUICK_MATCH,
        BACK,

        NUM_ITEMS
    }

    public GameObject buttonStack;

    public IxretecText screenTitle;
    public IxretecText winLossText;

    /// <summary>
    /// Assigned in both Start and Begin. Update uses it, so one of them must have run first.
    /// </summary>
    private AppMain APP;

    void Start()
    {
        APP = AppMain.gApp;

        screenTitle.text = TEXT("TEXT_MULTIPLAYER_TITLE");

        // Buttons appear in the stack in the order they are created here.
        IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_MULTIPLAYER_FIND_LOBBY"),
                                        new GuiActionInfo((int)MultiplayerScreenUIItem.FIND_LOBBY, 0, 0), buttonStack, true);
        IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_MULTIPLAYER_CREATE_LOBBY"),
                                        new GuiActionInfo((int)MultiplayerScreenUIItem.CREATE_LOBBY, 0, 0), buttonStack, true);
        IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_MULTIPLAYER_QUICK_MATCH"),
                                        new GuiActionInfo((int)MultiplayerScreenUIItem.QUICK_MATCH, 0, 0), buttonStack, true);
        IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_MULTIPLAYER_HOSTED_QUICK_MATCH"),
                                        new GuiActionInfo((int)MultiplayerScreenUIItem.HOSTED_QUICK_MATCH, 0, 0), buttonStack, true);
        IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_MULTIPLAYER_BACK"),
                                        new GuiActionInfo((int)MultiplayerScreenUIItem.BACK, 0, 0), buttonStack, true);
    }

    public override void Begin(MainScreenListener parent)
    {
        APP = AppMain.gApp;
        mParent = parent;

        // The answer comes later; Update shows it once it is there.
        winLossText.text = string.Empty;
        APP.TachyonManager.RequestMyWinLossInfo();
    }

    /// <summary>
    /// Polled every frame. Once both values are known, the text is rewritten each frame.
    /// </summary>
    public void Update()
    {
        int wins, losses;
        APP.TachyonManager.GetMyWinLossInfo(out wins, out losses);
        // Both read -1 until the matchmaker has answered.
        if (wins >= 0 && losses >= 0)
        {
            winLossText.text = TEXT("TEXT_MULTIPLAYER_WIN_LOSS", wins.ToText(), losses.ToText());
        }
    }

    public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        // A data1 value with no matching case is ignored.
        switch ((MultiplayerScreenUIItem)actionInfo.data1)
        {
            case MultiplayerScreenUIItem.FIND_LOBBY:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.FindLobby);
                break;
            case MultiplayerScreenUIItem.CREATE_LOBBY:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.CreateLobby);
                break;
            case MultiplayerScreenUIItem.QUICK_MATCH:
                // The host type sent to the matchmaker and the screen shown next are chosen
                // together.
                requestQuickMatch(TachyonManager.MatchHostType.NONE, MainScreenListener.MenuScreen.QuickMatch);
                break;
            case MultiplayerScreenUIItem.HOSTED_QUICK_MATCH:
                requestQuickMatch(TachyonManager.MatchHostType.HOSTED, MainScreenListener.MenuScreen.HostedQuickMatch);
                break;
            case MultiplayerScreenUIItem.BACK:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Start);
                break;
        }
    }

    // The quick-match screen follows the request; a request the matchmaker refuses (not signed in)
    // is told in a popup.
    void requestQuickMatch(TachyonManager.MatchHostType eHostType, MainScreenListener.MenuScreen eScreen)
    {
        if (APP.TachyonManager.Request1v1Match(eHostType))
        {
            mParent.SwitchScreens(eScreen);
        }
        else
        {
            PopupManager.addWarning(TEXT("TEXT_MULTIPLAYER_QUICK_MATCH"), TEXT("TEXT_MULTIPLAYER_QUICKMATCH_UNAVAILABLE"));
        }
    }
}
