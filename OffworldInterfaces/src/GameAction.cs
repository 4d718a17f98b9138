/*
 * A GameAction is made in one of two ways: a send* helper calls the private constructor, which
 * stamps the active player and copies the ints before MNetwork.sendAction takes it, or the public
 * constructor makes an empty one for readVector to fill. writeVector and readVector both run the
 * same Serialize, so the fields go out and come back in one order. Once read, the ints are used up
 * front to back by removeFirstValue, so the receiver must take them in the order the helper packed
 * them.
 */
using System.Collections.Generic;
using System.IO;
using OffworldInterfaces;

/// <summary>
/// One player action sent to the server: the acting player, what the action is, and its
/// arguments as ints, in the order GameServer.handleAction takes them off with removeFirstValue.
/// The send* helpers pack an action for the active player and hand it to MNetwork.sendAction.
/// </summary>
public class GameAction
{
	/// <summary>
	/// Each member's int value is what travels. NONE is -1, so TRADE is 0, and a member inserted in
	/// the middle shifts every value after it, which both ends must agree on.
	/// </summary>
	public enum ItemType
	{
		NONE = -1,
		TRADE,
		STOCK,
		BUYOUT,
		PAY_DEBT,
		SCAN,
		SABOTAGE,
		FOUND,
		UPGRADE,
		CLAIM,
		CANCEL_CLAIM,
		CANCEL_CONSTRUCT,
		CONSTRUCT,
		SELL_ALL_RESOURCES,
		TOGGLE_HOLD_RESOURCE,
		TOGGLE_SHARE_RESOURCE,
		TOGGLE_SHARE_ALL_RESOURCES,
		ABANDON,
		REPAIR,
		SCRAP,
		SCRAP_ALL,
		SEND_RESOURCES,
		SEND_RESOURCES_ALL,
		SUPPLY_BUILDING,
		TOGGLE_OFF,
		TOGGLE_OFF_ALL,
		TOGGLE_OFF_EVERYTHING,
		AUTO_PURCHASE_BUILDING_INPUT,
		PATENT,
		RESEARCH,
		ESPIONAGE,
		LAUNCH,
		AUCTION_BID,
		AUCTION_TILE,
		CANCEL_ORDER,
		BLACK_MARKET,
		TOGGLE_CHEATING,
		BUY_COLONY_STOCK,
		BUY_COLONY_MODULE,
		PLAYER_OPTION,
		CONCEDE,

		/// <summary>
		/// Counts the members from TRADE up, since NONE sits below 0.
		/// </summary>
		NUM_TYPES
	}

	/// <summary>
	/// These stay NONE and empty on an instance from the public constructor until readVector fills
	/// them.
	/// </summary>
	private PlayerType mePlayer = PlayerType.NONE;
	private ItemType meItem = ItemType.NONE;
	private List<int> maiValues = new List<int>();

	public GameAction() { }

	private GameAction(ItemType eItem, params int[] aiValues)
	{
		// The player is read when the action is built, so the action carries whoever is active at
		// that moment.
		mePlayer = AppMain.gApp.getActivePlayer();
		meItem = eItem;
		maiValues.AddRange(aiValues);
	}

	public PlayerType getPlayer()
	{
		return mePlayer;
	}
	public ItemType getItem()
	{
		return meItem;
	}
	public int removeFirstValue()
	{
		// Values are taken off the front, and each call shifts the rest down. Values [12, 3] give
		// 12, then 3. Once the list is empty, index 0 throws ArgumentOutOfRangeException.
		int iValue = maiValues[0];
		maiValues.RemoveAt(0);
		return iValue;
	}

	/// <summary>
	/// Player, item, then the count of values and the values.
	/// </summary>
	private void Serialize(object stream)
	{
		// One method serves both directions, so the order of these three calls is the format
		// itself; a new field must be added here so that writer and reader stay in step.
		SimplifyIO.Data(stream, ref mePlayer, "Player");
		SimplifyIO.Data(stream, ref meItem, "Item");
		SimplifyIO.Data(stream, ref maiValues, "Values");
	}
	public void writeVector(BinaryWriter stream)
	{
		Serialize(stream);
	}
	/// <summary>
	/// Meant for an instance from the public constructor; it overwrites the player, the item and
	/// the value list.
	/// </summary>
	public void readVector(BinaryReader stream)
	{
		Serialize(stream);
	}

	/// <summary>
	/// With params, callers pass the arguments inline, and sending none gives an empty value list.
	/// </summary>
	private static void send(ItemType eItem, params int[] aiValues)
	{
		MNetwork.sendAction(new GameAction(eItem, aiValues));
	}

	public static void sendTrade(ResourceType eResource, int iChange)
	{
		// Resource first, then iChange; the sign of iChange goes through as given.
		send(ItemType.TRADE, (int)eResource, iChange);
	}
	/// <summary>
	/// iChange 1 buys a share of ePlayer, -1 sells one.
	/// </summary>
	public static void sendStock(PlayerType ePlayer, int iChange)
	{
		send(ItemType.STOCK, (int)ePlayer, iChange);
	}
	public static void sendBuyout(PlayerType ePlayer)
	{
		send(ItemType.BUYOUT, (int)ePlayer);
	}
	public static void sendPayDebt(bool bAll)
	{
		// A flag travels as 1 or 0, as in every helper here that takes a bool.
		send(ItemType.PAY_DEBT, bAll ? 1 : 0);
	}
	public static void sendScan(ITileClient pTile)
	{
		// Tiles, HQs, constructions and buildings are sent by their getID(), so the receiver has
		// to look the object up again.
		send(ItemType.SCAN, pTile.getID());
	}
	public static void sendSabotage(ITileClient pTile, SabotageType eSabotage)
	{
		// Tile ID first, then the sabotage type.
		send(ItemType.SABOTAGE, pTile.getID(), (int)eSabotage);
	}
	public static void sendFound(ITileClient pTile, HQType eHQ)
	{
		send(ItemType.FOUND, pTile.getID(), (int)eHQ);
	}
	public static void sendUpgrade(IHQClient pHQ)
	{
		send(ItemType.UPGRADE, pHQ.getID());
	}
	public static void sendClaim(ITileClient pTile)
	{
		send(ItemType.CLAIM, pTile.getID());
	}
	public static void sendCancelClaim(ITileClient pTile)
	{
		send(ItemType.CANCEL_CLAIM, pTile.getID());
	}
	public static void sendCancelConstruct(ITileClient pTile)
	{
		send(ItemType.CANCEL_CONSTRUCT, pTile.getID());
	}
	public static void sendConstruct(ITileClient pTile, BuildingType eBuilding)
	{
		send(ItemType.CONSTRUCT, pTile.getID(), (int)eBuilding);
	}
	public static void sendSellAllResources()
	{
		// No values: the item alone names the action, as for the other helpers that take no
		// arguments.
		send(ItemType.SELL_ALL_RESOURCES);
	}
	public static void sendHoldResource(ResourceType eResource)
	{
		send(ItemType.TOGGLE_HOLD_RESOURCE, (int)eResource);
	}
	public static void sendShareResource(ResourceType eResource)
	{
		send(ItemType.TOGGLE_SHARE_RESOURCE, (int)eResource);
	}
	public static void sendShareAllResources(bool bShare)
	{
		send(ItemType.TOGGLE_SHARE_ALL_RESOURCES, bShare ? 1 : 0);
	}
	public static void sendAbandon(IConstructionClient pConstruction)
	{
		send(ItemType.ABANDON, pConstruction.getID());
	}
	public static void sendRepair(IConstructionClient pConstruction)
	{
		send(ItemType.REPAIR, pConstruction.getID());
	}
	public static void sendScrap(IBuildingClient pBuilding)
	{
		send(ItemType.SCRAP, pBuilding.getID());
	}
	public static void sendScrapAll(IBuildingClient pBuilding)
	{
		send(ItemType.SCRAP_ALL, pBuilding.getID());
	}
	public static void sendSendResources(IBuildingClient pBuilding)
	{
		send(ItemType.SEND_RESOURCES, pBuilding.getID());
	}
	public static void sendSendResourcesAll(IBuildingClient pBuilding)
	{
		send(ItemType.SEND_RESOURCES_ALL, pBuilding.getID());
	}
	public static void sendSupplyBuilding(IBuildingClient pBuilding)
	{
		send(ItemType.SUPPLY_BUILDING, pBuilding.getID());
	}
	public static void sendToggleOff(IBuildingClient pBuilding)
	{
		send(ItemType.TOGGLE_OFF, pBuilding.getID());
	}
	public static void sendToggleOffAll(IBuildingClient pBuilding)
	{
		send(ItemType.TOGGLE_OFF_ALL, pBuilding.getID());
	}
	public static void sendToggleOffEverything()
	{
		send(ItemType.TOGGLE_OFF_EVERYTHING);
	}
	public static void sendAutoSupplyBuildingInput(BuildingType eBuilding)
	{
		send(ItemType.AUTO_PURCHASE_BUILDING_INPUT, (int)eBuilding);
	}
	public static void sendPatent(PatentType ePatent)
	{
		send(ItemType.PATENT, (int)ePatent);
	}
	public static void sendResearch(TechnologyType eTechnology)
	{
		send(ItemType.RESEARCH, (int)eTechnology);
	}
	public static void sendEspionage(EspionageType eEspionage)
	{
		send(ItemType.ESPIONAGE, (int)eEspionage);
	}
	public static void sendLaunch(ResourceType eResource, bool bRepeat)
	{
		// Resource first, then 1 to repeat or 0 for a single launch.
		send(ItemType.LAUNCH, (int)eResource, bRepeat ? 1 : 0);
	}
	/// <summary>
	/// iBid is the bid the player saw; the server takes it only while it is still the current one.
	/// </summary>
	public static void sendAuctionBid(int iBid)
	{
		send(ItemType.AUCTION_BID, iBid);
	}
	public static void sendCancelOrder(OrderType eOrder, int iIndex)
	{
		// Order type, then index: the same pair a BUTTON_CANCEL event carries in data2 and data3.
		send(ItemType.CANCEL_ORDER, (int)eOrder, iIndex);
	}
	public static void sendBlackMarketPurchase(BlackMarketType eBlackMarket)
	{
		send(ItemType.BLACK_MARKET, (int)eBlackMarket);
	}
	public static void sendToggleCheating()
	{
		send(ItemType.TOGGLE_CHEATING);
	}
	public static void sendBuyColonyStock()
	{
		send(ItemType.BUY_COLONY_STOCK);
	}
	public static void sendBuyColonyModule(ModuleType eModule)
	{
		send(ItemType.BUY_COLONY_MODULE, (int)eModule);
	}
	public static void sendConcede()
	{
		send(ItemType.CONCEDE);
	}
}
