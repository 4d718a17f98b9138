using System;
using System.Collections.Generic;
using System.IO;
using OffworldInterfaces;

/// <summary>
/// Client copy of the resource market: the current price of each resource.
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

	protected List<int> maiPrice = new List<int>();

	void SerializeClient(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		if (isDirty(MarketDirtyType.maiPrice) || bAll)
			SimplifyIO.Data(stream, ref maiPrice, (int)infos().resourcesNum(), "Price_");
	}

	public void writeClientValues(BinaryWriter stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}
	public void readClientValues(BinaryReader stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}

	public int getPrice(ResourceType eResource)
	{
		return maiPrice[(int)eResource];
	}
	public int getWholePrice(ResourceType eResource)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getWholeOffworldPrice(ResourceType eResource)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int calculateBuyCost(ResourceType eResource, int iQuantity)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int calculateSellRevenue(ResourceType eResource, int iQuantity, int iMultiplier)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
}
