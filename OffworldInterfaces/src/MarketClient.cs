using System;
using System.Collections.Generic;
using System.IO;
using OffworldInterfaces;

/// <summary>
/// Client copy of the resource market: the price of each resource on the colony market and
/// offworld.
/// </summary>
public class MarketClient : IMarketClient
{
	protected IGameClient mGame = null;

	public MarketClient() { }
	public MarketClient(IGameClient pGame) { mGame = pGame; }

	protected IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

	public enum MarketDirtyType
	{
		FIRST = 0,
		maiPrice,
		maiOffworldPrice,

		NUM_TYPES
	}

	private HashSet<MarketDirtyType> mseDirtyBits = new HashSet<MarketDirtyType>();

	private bool isDirty(MarketDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(MarketDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty()
	{
		for (MarketDirtyType i = 0; i < MarketDirtyType.NUM_TYPES; i++)
		{
			makeDirty(i);
		}
	}

	public void clearDirty()
	{
		mseDirtyBits.Clear();
	}

	/// <summary>
	/// Price on the colony market in hundredths of money per whole unit.
	/// </summary>
	protected List<int> maiPrice = new List<int>();
	/// <summary>
	/// Price offworld in money per whole unit, paid for launched resources.
	/// </summary>
	protected List<int> maiOffworldPrice = new List<int>();

	void SerializeClient(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		if (isDirty(MarketDirtyType.maiPrice) || bAll)
			SimplifyIO.Data(stream, ref maiPrice, (int)infos().resourcesNum(), "Price_");
		if (isDirty(MarketDirtyType.maiOffworldPrice) || bAll)
			SimplifyIO.Data(stream, ref maiOffworldPrice, (int)infos().resourcesNum(), "OffworldPrice_");
	}

	public void writeClientValues(BinaryWriter stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}
	public void readClientValues(BinaryReader stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}

	/// <summary>
	/// The resource's base price (its data iMarketPrice) in hundredths; prices drift back to it.
	/// </summary>
	protected int getBasePrice(ResourceType eResource)
	{
		return infos().resource(eResource).miMarketPrice * 100;
	}

	/// <summary>
	/// Thousandths of a unit that would move a price by its whole base price: the market is 25
	/// whole units deep per player, so with 4 players one unit traded moves the price by 1% of
	/// the base price.
	/// </summary>
	protected int getMarketDepth()
	{
		return 25 * 1000 * (int)gameClient().getNumPlayers();
	}

	/// <summary>
	/// The price after iChange thousandths of a unit came onto the market (taken off when
	/// negative); never below one whole money. Each unit moves the price by the same amount, a
	/// share of the base price, whatever the price is now: a steady flow (the colony's demand)
	/// then settles where MarketServer.doTurn's drift back to base takes off what the flow adds,
	/// instead of compounding on an already raised price.
	/// </summary>
	protected int priceAfterSupply(ResourceType eResource, int iPrice, int iChange)
	{
		long lPrice = iPrice - (long)iChange * getBasePrice(eResource) / getMarketDepth();
		return (int)Math.Max(100, Math.Min(int.MaxValue, lPrice));
	}

	protected static int wholePrice(int iPrice)
	{
		return Math.Max(1, (iPrice + 50) / 100);
	}

	public int getPrice(ResourceType eResource)
	{
		return maiPrice[(int)eResource];
	}
	public int getWholePrice(ResourceType eResource)
	{
		return wholePrice(getPrice(eResource));
	}
	public int getWholeOffworldPrice(ResourceType eResource)
	{
		return maiOffworldPrice[(int)eResource];
	}
	/// <summary>
	/// What PlayerServer.trade pays for iQuantity whole units: in chunks of up to 10, each at the
	/// price before the chunk leaves the market.
	/// </summary>
	public int calculateBuyCost(ResourceType eResource, int iQuantity)
	{
		int iPrice = getPrice(eResource);
		int iCost = 0;
		while (iQuantity > 0)
		{
			int iChunk = Math.Min(10, iQuantity);
			iCost += iChunk * wholePrice(iPrice);
			iPrice = priceAfterSupply(eResource, iPrice, -iChunk * 1000);
			iQuantity -= iChunk;
		}
		return iCost;
	}
	/// <summary>
	/// What selling iQuantity whole units brings: in chunks of up to 10, each paid at the price
	/// after the chunk came onto the market (as PlayerServer.trade), stopping once the price is
	/// below iMinPrice (1 for a plain sale; AI_fundResources passes its price floor).
	/// </summary>
	public int calculateSellRevenue(ResourceType eResource, int iQuantity, int iMinPrice)
	{
		int iPrice = getPrice(eResource);
		int iRevenue = 0;
		while (iQuantity > 0 && wholePrice(iPrice) >= iMinPrice)
		{
			int iChunk = Math.Min(10, iQuantity);
			iPrice = priceAfterSupply(eResource, iPrice, iChunk * 1000);
			iRevenue += iChunk * wholePrice(iPrice);
			iQuantity -= iChunk;
		}
		return iRevenue;
	}
}
