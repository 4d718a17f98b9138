/*
 * Drives one HUD row for a single resource. The row shows the market price, the player's stockpile
 * with a hold marker, and the production rate. It has buy and sell buttons whose step follows Ctrl
 * or Shift, shortage and surplus arrows, and a flyout of build buttons for buildings tied to the
 * resource. The owning panel sets resource and the tab widget right after cloning the row. Start
 * caches game and infos, DoFirstUpdate wires buttons and builds the flyout once, and Update
 * refreshes every value each frame. The panel calls SetPointerInfo or ClearShortageSurplusArrows
 * from market changes.
 */
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;
using System.Collections.Generic;

public class HUDResourceRow : HUDPanel
{
    OffworldInterfaces.IGameClient game;
    public OffworldInterfaces.ResourceType resource;
    public Image imageResourceIcon;
    /// <summary>
    /// Reassigned by ToggleBuySellWidget to whichever quantity label is visible.
    /// </summary>
    public IxretecText textRate;
    public IxretecText textQuantity;
    public IxretecText textPrice;

    public IxretecText textQuantityLabelOnly;

    public GameObject buySellWidget;
    public IxretecText textBuySellQuantity;
    public TextButton buttonSell;
    public TextButton buttonBuy;

    public HUDNotificationArrowPointer pointerNotification;

    public Animator animatorPriceArrowUp;
    public Animator animatorPriceArrowDown;

    public TextButton buttonShowBuildingList;
    public GameObject prefabBuildButton;

    public GameObject stackBuildButtons;

    /// <summary>
    /// Filled once by CreateBuildButtons; UpdateBuildButtons only changes interactability of these
    /// entries.
    /// </summary>
    public Dictionary<BuildingType, TextButton> buildButtonDictionary = new Dictionary<BuildingType, TextButton>();

    OffworldInterfaces.IInfos mInfo;
    /// <summary>
    /// Holds the change last turned into a notification. SetPointerInfo stops when a change with
    /// the same miTimeOriginal comes up, so one change is not announced every frame.
    /// </summary>
    OffworldInterfaces.ResourceChange lastResourceChange;

    HUDTabWidget tabWidget;

    protected override void Start()
    {
        base.Start();

        game = APP.gameClient();
        mInfo = APP.infos();
    }

    protected override void Update()
    {
        base.Update();

        // Price stuff
        InfoResource infoRes = APP.infos().resource(this.resource);
        IPlayerClient playerClient = APP.activePlayerClient();

        textPrice.text = game.marketClient().getWholePrice(resource).ToString();

        // Quantity stuff
        string quantityText = string.Empty;
        // Only tradeable resources with a nonzero stockpile show a number; otherwise the text
        // starts empty.
        if (infoRes.mbTrade && playerClient.getWholeResourceStockpile(resource, true) != 0)
        {
            quantityText = playerClient.getWholeResourceStockpile(resource, true).ToString();
        }

        // Hold indicator
        if (playerClient.isHoldResource(resource) != infoRes.mbTrade)
        {
            quantityText += '*';
        }

        SetQuantityText(quantityText);

        // Rate stuff
        int prodRate = playerClient.getResourceRate(resource);
        int shareRate = Utils.getTeamResourceRate(resource);
        bool enableRate = false;

        string rateText = null;
        // Any nonzero value among player rate, team rate, input and output turns the rate text on;
        // otherwise it is cleared.
        if (prodRate != 0 || shareRate != 0 || playerClient.getResourceInput(resource) != 0 || playerClient.getResourceOutput(resource) != 0)
        {
            enableRate = true;
            if (Utils.isResourceShared(resource))
            {
                // Shared resources show the team rate first, followed by the player's own rate in
                // grey.
                rateText = Utils.getRateString(shareRate) + " " + GuiUtils.colorize(Utils.getRateString(prodRate), UnityEngine.Color.grey);
            }
            else
            {
                rateText = Utils.getRateString(prodRate);
            }
        }

        textRate.text = enableRate ? rateText : string.Empty;
        // Green only for a positive player production rate, even when the team rate is what is
        // shown first.
        textRate.ixretecFontColor = (prodRate > 0) ? IxretecText.FontColor.TEXT_GREEN : IxretecText.FontColor.TEXT_MAIN;

        // Shift key is pressed
        bool bShiftPressed = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift);

        // Control key is pressed
        bool bCtrlPressed = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl);

        // Ctrl wins over Shift. Ctrl gives 1 unit with animation set 0, Shift gives 100 with set
        // 1, and the default is 10 with set -1. Only the animation set and the cost check change
        // here; the buttons keep the ten-unit action data from DoFirstUpdate.
        int iBuyNum = 10;
        int iAnimIndex = -1;

        bool bTooExpensive = false;
        int cost = 0;
        bool bNothingToSell = false;

        int playerQuantity = APP.activePlayerClient().getWholeResourceStockpile(resource, true);

        if (bCtrlPressed)
        {
            iAnimIndex = 0;
            iBuyNum = 1;
        }
        else if (bShiftPressed)
        {
            iAnimIndex = 1;
            iBuyNum = 100;
        }

        cost = game.marketClient().calculateBuyCost(resource, iBuyNum);
        // Buy is disabled when money is below the market cost for the chosen quantity. For
        // example, with Shift held, the cost of 100 units is checked.
        bTooExpensive = APP.activePlayerClient().getMoney() < cost;
        // Sell is disabled when the stockpile is zero or below.
        bNothingToSell = (playerQuantity <= 0);

        buttonBuy.changeAnimationSets(iAnimIndex);
        buttonSell.changeAnimationSets(iAnimIndex);
        buttonBuy.SetInteractable(!bTooExpensive);
        buttonSell.SetInteractable(!bNothingToSell);

        UpdateBuildButtons();

        // Closes the build flyout whenever a tab flyout is open. It also closes it while the
        // flyout is showing and buttonShowBuildingList is not in the UI manager's mouseover pile.
        if (AreFlyoutsOpen() || (stackBuildButtons.activeSelf && !APP.UIManager.IsInMouseoverPile(buttonShowBuildingList)))
        {
            HideFlyout();
        }

    }

    // Handles one-time setup
    protected override void DoFirstUpdate()
    {
        // Non-tradeable resources hide both trade buttons and switch to the label-only quantity
        // text.
        InfoResource infoRes = APP.infos().resource(this.resource);
        ToggleBuySellWidget(infoRes.mbTrade);
        buttonBuy.gameObject.SetActive(infoRes.mbTrade);
        buttonBuy.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)HUDDirector.ItemType.TRADE, (int)resource, (int)ResourceTransactionQuantity.POSITIVE_TEN));
        buttonSell.gameObject.SetActive(infoRes.mbTrade);
        buttonSell.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)HUDDirector.ItemType.TRADE, (int)resource, (int)ResourceTransactionQuantity.NEGATIVE_TEN));

        imageResourceIcon.sprite = APP.HUDDirector.GetResourceIcon(resource);

        CreateBuildButtons();

        buttonShowBuildingList.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)HUDDirector.ItemType.SHOW_BUILD_FLYOUT, (int)resource, 0));
    }

    public void SetTabWidget(HUDTabWidget tabWidget)
    {
        this.tabWidget = tabWidget;
    }

    public bool AreFlyoutsOpen()
    {
        // A row without a tab widget reports no open flyouts.
        return (tabWidget == null) ? false : tabWidget.IsFlyoutOpen();
    }

    public void ShowFlyout()
    {
        if (!stackBuildButtons.activeSelf)
        {
            stackBuildButtons.SetActive(true);
        }
    }
    public void HideFlyout()
    {
        if (stackBuildButtons.activeSelf)
        {
            stackBuildButtons.SetActive(false);
        }
    }

    public void ToggleBuySellWidget(bool isOn)
    {
        buySellWidget.SetActive(isOn);
        textQuantityLabelOnly.gameObject.SetActive(!isOn);
        textQuantity = isOn ? textBuySellQuantity : textQuantityLabelOnly;
    }

    public void SetPointerInfo(List<ResourceChange> changes)
    {
        // Info is looked up only when the player has an HQ; otherwise null, which skips the
        // early-announce branch below.
        InfoHQ hq = APP.activePlayerClient().getHQ() != HQType.NONE ? mInfo.HQ(APP.activePlayerClient().getHQ()) : null;

        string title = null, desc = null;
        foreach (ResourceChange res in changes)
        {
            // && binds tighter than ||, so the loop stops when a title is already set, or when
            // this change has the same miTimeOriginal as lastResourceChange. A change with zero
            // miChange leaves title null, so the loop moves on to the next change.
            if (lastResourceChange != null && lastResourceChange.miTimeOriginal == res.miTimeOriginal || title != null)
            {
                break;
            }

            lastResourceChange = res;

            // Pending notification
            if (res.miDelay > 0)
            {
                if (hq != null && hq.mbEarlyEventAnnounce)
                {
                    if (res.miChange > 0)
                    {
                        title = TEXT("TEXT_HUDINFO_SURPLUS_SOON");
                    }
                    else if (res.miChange < 0)
                    {
                        title = TEXT("TEXT_HUDINFO_SHORTAGE_SOON");
                    }
                }
                else if (APP.infos().Globals.SHOW_PRICE_DISRUPTIONS_EARLY != 0 && res.miChange != 0)
                {
                    title = TEXT("TEXT_HUDINFO_CHANGE_SOON");
                }
            }

            // Also covers pending changes that got no title above; they fall back to the plain
            // surplus or shortage text.
            if (title == null)
            {
                if (res.miChange > 0)
                {
                    title = TEXT("TEXT_HUDINFO_SURPLUS");
                }
                else if (res.miChange < 0)
                {
                    title = TEXT("TEXT_HUDINFO_SHORTAGE");
                }
            }

            // desc is never assigned, so notifications carry only a title, which may be null for a
            // zero change.
            UINotificationInfo newInfo = new UINotificationInfo();
            newInfo.title = title;
            newInfo.desc = desc;
            pointerNotification.AddNotification(newInfo);

            // A negative change shows the up arrow, a positive one shows the down arrow, and zero
            // hides both.
            animatorPriceArrowUp.gameObject.SetActive(res.miChange < 0);
            animatorPriceArrowDown.gameObject.SetActive(res.miChange > 0);

        }
    }

    public void ClearShortageSurplusArrows()
    {
        // Clearing this lets the next change be announced even if its miTimeOriginal matches the
        // old one.
        lastResourceChange = null;
        animatorPriceArrowUp.gameObject.SetActive(false);
        animatorPriceArrowDown.gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks the label from mbTrade directly, which matches the label ToggleBuySellWidget chose in
    /// DoFirstUpdate.
    /// </summary>
    void SetQuantityText(string quantity)
    {
        InfoResource infoRes = APP.infos().resource(this.resource);
        if (infoRes.mbTrade)
        {
            textBuySellQuantity.text = quantity;
        }
        else
        {
            textQuantityLabelOnly.text = quantity;
        }
    }

    /// <summary>
    /// Walks every building type from 0 to buildingsNum - 1. It keeps those the player can ever
    /// construct that have a positive mining or output value at this resource's index. Each kept
    /// building gets a flyout button that starts construction. The stack starts hidden.
    /// </summary>
    void CreateBuildButtons()
    {
        IPlayerClient playerClient = game.playerClient(APP.getActivePlayer());

        for (BuildingType buildingType = 0; (int)buildingType < (int)mInfo.buildingsNum(); buildingType++)
        {
            if (!playerClient.canEverConstruct(buildingType))
            {
                continue;
            }

            InfoBuilding building = mInfo.building(buildingType);
            if (building.maiResourceMining[(int)resource] <= 0 && building.maiResourceOutput[(int)resource] <= 0)
            {
                continue;
            }

            TextButton newButton = IxretecUI.CloneUI(prefabBuildButton, stackBuildButtons).GetComponent<TextButton>();
            newButton.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)HUDDirector.ItemType.START_BUILDING, (int)buildingType));

            newButton.SetIcon(APP.HUDDirector.GetBuildingIcon(buildingType));
            // The indexer assignment replaces any existing entry for this building type instead of
            // throwing.
            buildButtonDictionary[buildingType] = newButton;
        }

        stackBuildButtons.gameObject.SetActive(false);
    }

    /// <summary>
    /// Skipped while the flyout is hidden. Otherwise each button's interactability follows
    /// canConstructPlayer(type, true).
    /// </summary>
    void UpdateBuildButtons()
    {
        if (!stackBuildButtons.gameObject.activeSelf)
        {
            return;
        }
        IPlayerClient playerClient = game.playerClient(APP.getActivePlayer());
        foreach (var kvp in buildButtonDictionary)
        {
            kvp.Value.SetInteractable(playerClient.canConstructPlayer(kvp.Key, true));
        }
    }


}
