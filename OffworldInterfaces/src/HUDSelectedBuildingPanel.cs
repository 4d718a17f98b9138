/*
 * Shows the tile the active player has selected and the actions they can take on it. Each frame,
 * UpdateLayout hides the panel unless the selected tile belongs to the active player. It then sets
 * the shared contextual button for cancelling a claim or construction, and fills the panel from
 * the first match among HQ, building, construction and bare tile. DoFirstUpdate clones five
 * generic action buttons from one prefab and caches the game, the info tables and the CanvasGroup
 * that later updates use. Holding either Shift key switches power, ship and scrap to their ALL
 * variants.
 */
using OffworldInterfaces;
using UnityEngine;
using UnityEngine.UI;

public class HUDSelectedBuildingPanel : HUDPanel
{
    public Image imageSelectedBuilding;

    public Text textSelectedBuildingName;

    public Text textSubheading;

    public Text textDesc;

    public GameObject prefabGenericActionButton;

    public GameObject stackGenericActionButtons;

    public Sprite spritePowerOnIcon;

    public Sprite spritePowerOffIcon;

    public Sprite spriteSupplyIcon;

    public Sprite spriteStartAutoSupplyIcon;

    public Sprite spriteStopAutoSupplyIcon;

    public Sprite spriteShipResources;

    public Sprite spriteScrapIcon;

    public Sprite spriteCancelIcon;

    public Sprite spriteUpgradeIcon;

    public Sprite spriteRepairIcon;

    public TextButton buttonContextualActionButton;

    private OffworldInterfaces.IGameClient mGame;

    private IInfos mInfo;

    private TextButton buttonPower;

    private TextButton buttonSupply;

    private TextButton buttonAutoSupply;

    private TextButton buttonShipResources;

    private TextButton buttonScrap;

    /// <summary>
    /// Toggle hides the panel through this group instead of deactivating the GameObject, so Update
    /// keeps running and can show the panel again.
    /// </summary>
    private CanvasGroup canvasGroup;

    protected override void DoFirstUpdate()
    {
        mGame = APP.gameClient();
        mInfo = APP.infos();
        canvasGroup = GetComponent<CanvasGroup>();
        CreateGenericButtons();
    }

    protected override void Update()
    {
        base.Update();
        UpdateLayout();
    }

    /// <summary>
    /// Each button is a clone of the same prefab placed in stackGenericActionButtons. The icons set
    /// here are defaults; the power and auto-supply icons are replaced for each selected building.
    /// </summary>
    private void CreateGenericButtons()
    {
        buttonPower = IxretecUI.CloneUI(prefabGenericActionButton, stackGenericActionButtons)
            .GetComponent<TextButton>();
        buttonSupply = IxretecUI.CloneUI(prefabGenericActionButton, stackGenericActionButtons)
            .GetComponent<TextButton>();
        buttonAutoSupply = IxretecUI.CloneUI(prefabGenericActionButton, stackGenericActionButtons)
            .GetComponent<TextButton>();
        buttonShipResources = IxretecUI.CloneUI(prefabGenericActionButton, stackGenericActionButtons)
            .GetComponent<TextButton>();
        buttonScrap = IxretecUI.CloneUI(prefabGenericActionButton, stackGenericActionButtons)
            .GetComponent<TextButton>();
        buttonPower.SetIcon(spritePowerOnIcon);
        buttonSupply.SetIcon(spriteSupplyIcon);
        buttonAutoSupply.SetIcon(spriteStartAutoSupplyIcon);
        buttonShipResources.SetIcon(spriteShipResources);
        buttonScrap.SetIcon(spriteScrapIcon);
    }

    private void UpdateLayout()
    {
        var selectedTile = APP.HUDDirector.mainGameScreen.GetSelectedTile();
        // A missing selection, or a tile owned by anyone else or by no one, hides the panel and
        // skips every other update.
        if (selectedTile == null || selectedTile.getOwner() != APP.getActivePlayer())
        {
            Toggle(false);
            return;
        }
        // This runs before the HQ and construction branches, which reconfigure the same contextual
        // button, so their settings replace the cancel option when both apply.
        if (selectedTile.isClaimed())
        {
            UpdateTileOptionList(selectedTile);
        }
        // The checks run in the order HQ, building, construction, bare tile, and the first one
        // that matches decides the panel contents.
        var hq = selectedTile.hqClient();
        if (hq != null)
        {
            UpdateHQOptionList(hq);
            return;
        }
        var building = selectedTile.buildingClient();
        if (building != null)
        {
            UpdateBuildingOptionList(building);
            Toggle(true);
            return;
        }
        var construction = selectedTile.constructionClient();
        if (construction != null)
        {
            UpdateConstructionOptionList(construction);
            return;
        }
        UpdateEmptyTileOptionList(selectedTile);
        Toggle(true);
    }

    private void UpdateBuildingOptionList(OffworldInterfaces.IBuildingClient building)
    {
        // Shift is read every frame, so pressing or releasing it changes the bound actions while
        // the building stays selected.
        bool shiftHeld = UnityEngine.Input.GetKey(KeyCode.RightShift) ||
                         UnityEngine.Input.GetKey(KeyCode.LeftShift);
        var infoBuilding = APP.infos().building(building.getType());
        imageSelectedBuilding.sprite = APP.HUDDirector.GetBuildingIcon(building.getType());
        textSelectedBuildingName.text = HUDPanel.TEXT(infoBuilding.meName);
        Sprite icon = (!building.isOff()) ? spritePowerOnIcon : spritePowerOffIcon;
        GuiActionInfo powerAction;
        if (!shiftHeld)
        {
            powerAction = new GuiActionInfo((int) ItemType.TOGGLE_OFF, building.getID(), 0);
        }
        else
        {
            powerAction = new GuiActionInfo((int) ItemType.TOGGLE_OFF_ALL, building.getID(), -1);
        }
        bool canToggle = building.canToggleOff();
        buttonPower.SetIcon(icon);
        buttonPower.SetData(APP.HUDDirector.GetMainEventHandler(), powerAction);
        buttonPower.SetInteractable(canToggle);
        if (building.canSupplyBuilding())
        {
            GuiActionInfo supplyAction = new GuiActionInfo((int) ItemType.SUPPLY_BUILDING, building.getID(), -1);
            bool canSupply = false;
            // Loops over each ResourceType from 0 up to resourcesNum, treating the enum values as
            // the contiguous range 0 to resourcesNum - 1.
            for (OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType) 0;
                resourceType < mInfo.resourcesNum();
                resourceType++)
            {
                // Supply is offered if any wanted resource has a required input above its current
                // stockpile and isn't already being resupplied. For example, an input of 10
                // against a stockpile of 4 enables it. The loop keeps scanning after a match,
                // which leaves the result unchanged.
                if (building.wantsInput(resourceType) &&
                    mGame.resourceInput(building.getType(), resourceType, building.tileClient(), building.getOwner(), false) >
                    building.getResourceStockpile(resourceType) &&
                    !Utils.isBuildingBeingResupplied(building, resourceType, APP.gameClient()))
                {
                    canSupply = true;
                }
            }
            buttonSupply.SetData(APP.HUDDirector.GetMainEventHandler(), supplyAction);
            buttonSupply.SetInteractable(canSupply);
        }
        else
        {
            // When an action isn't available, only interactability changes; data bound for an
            // earlier selection stays on the button.
            buttonSupply.SetInteractable(false);
        }
        if (building.wantsAnyInput())
        {
            // The action carries the building type, not its ID, and the owner's auto-supply
            // setting is looked up by type. The icon shows start or stop according to that current
            // setting.
            GuiActionInfo autoSupplyAction = new GuiActionInfo((int) ItemType.AUTO_PURCHASE_BUILDING_INPUT, (int) building.getType(), 0);
            Sprite autoSupplyIcon = (!building.ownerClient().isAutoSupplyBuildingsInput(building.getType()))
                ? spriteStartAutoSupplyIcon
                : spriteStopAutoSupplyIcon;
            buttonAutoSupply.SetIcon(autoSupplyIcon);
            buttonAutoSupply.SetData(APP.HUDDirector.GetMainEventHandler(), autoSupplyAction);
            buttonAutoSupply.SetInteractable(true);
        }
        else
        {
            buttonAutoSupply.SetInteractable(false);
        }
        if (building.canSendResourcesManual())
        {
            GuiActionInfo shipAction;
            bool canShip = true;
            // Without Shift, the ship button is enabled only when some resource has a whole
            // stockpile above zero. With Shift it is always enabled, for SEND_RESOURCES_ALL.
            if (!shiftHeld)
            {
                shipAction = new GuiActionInfo((int) ItemType.SEND_RESOURCES, building.getID(), 0);
                canShip = false;
                for (OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType) 0;
                    resourceType < mInfo.resourcesNum();
                    resourceType++)
                {
                    if (building.getWholeResourceStockpile(resourceType) > 0)
                    {
                        canShip = true;
                        break;
                    }
                }
            }
            else
            {
                shipAction = new GuiActionInfo((int) ItemType.SEND_RESOURCES_ALL, building.getID(), 0);
            }
            buttonShipResources.SetData(APP.HUDDirector.GetMainEventHandler(), shipAction);
            buttonShipResources.SetInteractable(canShip);
        }
        else
        {
            buttonShipResources.SetInteractable(false);
        }
        if (building.canScrap())
        {
            GuiActionInfo scrapAction;
            if (shiftHeld)
            {
                scrapAction = new GuiActionInfo((int) ItemType.SCRAP_ALL, building.getID(), 0);
            }
            else
            {
                scrapAction = new GuiActionInfo((int) ItemType.SCRAP, building.getID(), 0);
            }
            buttonScrap.SetData(APP.HUDDirector.GetMainEventHandler(), scrapAction);
            buttonScrap.SetInteractable(true);
        }
        else
        {
            buttonScrap.SetInteractable(false);
        }
    }

    private void UpdateTileOptionList(OffworldInterfaces.ITileClient tile)
    {
        bool canCancelClaim = APP.activePlayerClient().canCancelClaim(tile);
        bool canCancelConstruct = APP.activePlayerClient().canCancelConstruct(tile);
        // Cancelling a claim takes precedence over cancelling construction; the button is hidden
        // when neither is possible.
        if (canCancelClaim)
        {
            GuiActionInfo cancelClaimAction = new GuiActionInfo((int) ItemType.CANCEL_CLAIM, tile.getID(), 0);
            buttonContextualActionButton.SetText(HUDPanel.TEXT("TEXT_HUDINFO_CANCEL_CLAIM"));
            buttonContextualActionButton.SetData(APP.HUDDirector.GetMainEventHandler(), cancelClaimAction);
            buttonContextualActionButton.SetInteractable(true);
        }
        else if (canCancelConstruct)
        {
            GuiActionInfo cancelConstructAction = new GuiActionInfo((int) ItemType.CANCEL_CONSTRUCT, tile.getID(), 0);
            buttonContextualActionButton.SetText(HUDPanel.TEXT("TEXT_HUDINFO_CANCEL_CONSTRUCT"));
            buttonContextualActionButton.SetData(APP.HUDDirector.GetMainEventHandler(), cancelConstructAction);
            buttonContextualActionButton.SetInteractable(true);
        }
        buttonContextualActionButton.gameObject.SetActive(canCancelClaim || canCancelConstruct);
    }

    private void UpdateHQOptionList(OffworldInterfaces.IHQClient hq)
    {
        GuiActionInfo upgradeAction = new GuiActionInfo((int) ItemType.UPGRADE, hq.getID(), 0);
        // The button is clickable only while canUpgrade(true) holds and is hidden once the HQ
        // reaches its highest level.
        buttonContextualActionButton.SetInteractable(hq.canUpgrade(true));
        buttonContextualActionButton.gameObject.SetActive(!hq.isMaxUpgrade());
        buttonContextualActionButton.SetText(HUDPanel.TEXT("TEXT_HUDINFO_UPGRADE_HQ"));
        buttonContextualActionButton.SetData(APP.HUDDirector.GetMainEventHandler(), upgradeAction);
        imageSelectedBuilding.sprite = APP.HUDDirector.GetHQIcon(hq.getOriginalType());
        // The title joins the name of the current HQ level with the name of the HQ's original
        // type.
        textSelectedBuildingName.text = HUDPanel.TEXT("TEXT_HUDINFO_HQ_LEVEL_TYPE",
            TextExtensions.ToText(mInfo.HQLevel(hq.getLevel()).meName),
            TextExtensions.ToText(mInfo.HQ(hq.getOriginalType()).meName));
    }

    private void UpdateConstructionOptionList(OffworldInterfaces.IConstructionClient construction)
    {
        textSelectedBuildingName.text = HUDPanel.TEXT("TEXT_HUDINFO_CONSTRUCTION_OF_BUILDING",
            TextExtensions.ToText(mInfo.building(construction.getType()).meName));
        GuiActionInfo action = null;
        string text = null;
        bool showButton = false;
        bool interactable = false;
        if (construction.canAbandon())
        {
            action = new GuiActionInfo((int) ItemType.ABANDON, construction.getID(), 0);
            text = HUDPanel.TEXT("TEXT_HUDINFO_ABANDON_CONSTRUCTION");
            showButton = true;
        }
        // Checked after abandon, so when both apply, the repair action and text replace the
        // abandon ones. The button shows when canRepair(false) holds but is clickable only when
        // canRepair(true) also does.
        if (construction.canRepair(false))
        {
            action = new GuiActionInfo((int) ItemType.REPAIR, construction.getID(), 0);
            interactable = construction.canRepair(true);
            text = HUDPanel.TEXT("TEXT_HUDINFO_REPAIR");
            showButton = true;
        }
        buttonContextualActionButton.SetText(text);
        buttonContextualActionButton.SetData(APP.HUDDirector.GetMainEventHandler(), action);
        buttonContextualActionButton.SetInteractable(interactable);
        buttonContextualActionButton.gameObject.SetActive(showButton);
    }

    private void UpdateEmptyTileOptionList(OffworldInterfaces.ITileClient tile)
    {
        // Builds a multi-line description: owner name and HQ type for claimed tiles, one line per
        // resource level above zero, a geothermal line, then height and wind with no trailing
        // newline.
        string text = string.Empty;
        if (tile.isClaimed())
        {
            text = text + tile.ownerClient().getNameText().Evaluate(TextManager.CurrentLanguage, 0) + "\n";
            if (tile.ownerClient().getHQ() != OffworldInterfaces.HQType.NONE)
            {
                OffworldInterfaces.InfoHQ infoHQ = mInfo.HQ(tile.ownerClient().getHQ());
                text = text +
                       HUDPanel.TEXT("TEXT_HUDINFO_OWNER_NAME", TextExtensions.ToText(infoHQ.meName)) + "\n";
            }
        }
        for (OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType) 0;
            resourceType < mInfo.resourcesNum();
            resourceType++)
        {
            OffworldInterfaces.ResourceLevelType resourceLevel = tile.getResourceLevel(resourceType, false);
            if ((int) resourceLevel > 0)
            {
                text = text + HUDPanel.TEXT("TEXT_HUDINFO_RESOURCE_LEVEL",
                    TextExtensions.ToText(mInfo.resourceLevel(resourceLevel).meName),
                    TextExtensions.ToText(mInfo.resource(resourceType).meName)) + "\n";
            }
        }
        if (tile.isGeothermal())
        {
            text = text + HUDPanel.TEXT("TEXT_HUDINFO_GEOTHERMAL_VENT") + "\n";
        }
        text += HUDPanel.TEXT("TEXT_HUDINFO_HEIGHT_WIND_TITLE",
            TextExtensions.ToText(mInfo.height(tile.getHeight()).meName),
            TextExtensions.ToText(mInfo.wind(tile.getWind()).meName));
        textSelectedBuildingName.text = text;
    }

    private void Toggle(bool isOn)
    {
        // Alpha, interactable and blocksRaycasts change together, so a hidden panel is invisible
        // and does not catch clicks meant for what lies beneath it.
        canvasGroup.alpha = ((!isOn) ? 0 : 1);
        canvasGroup.interactable = isOn;
        canvasGroup.blocksRaycasts = isOn;
    }
}
