/*
 * Holds the references for one player's row in the player list; HUDPlayerListController fills
 * these fields when it creates the row and rewrites them every frame. The controller sets the
 * properties: playerType picks the player, stockTicks and specialBuildingDictionary are built
 * once, and boughtPlayerDictionary grows as bought-out HQs appear.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;

public class HUDPlayerListing : HUDPanel
{
    public PlayerType playerType { get; set; }
    public Color playerColor { get; set; }
    public Image iconHQ;
    public IxretecText textPlayerLevel;
    public IxretecText textPlayerName;
    public IxretecText textStockPrice;
    public GameObject stackBuildingIcons;
    public GameObject stackStockTicks;
    public GameObject stackBoughtPlayers;
    public GameObject wrapperBoughtPlayers;
    public HUDPlayerListingStockInfo stockInfo;
    public TextButton buttonSelectHQ;
    public TextButton buttonSell;
    public TextButton buttonBuy;
    public HUDNotificationArrowPointer pointerNotification;

    public Dictionary<BuildingType, SpecialBuildingIcon> specialBuildingDictionary { get; set; }
    public Dictionary<PlayerType, HUDBoughtPlayerListing> boughtPlayerDictionary = new Dictionary<PlayerType, HUDBoughtPlayerListing>();
    public List<Image> stockTicks { get; set; }

    protected override void DoFirstUpdate()
    {
        base.DoFirstUpdate();
    }

    protected override void Update()
    {
        base.Update();
    }
}
