using System;
using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Server side of the market; only this side moves prices. Trades and events move the colony
/// price through changeSupply; every market turn (GameServer.doUpdate, each 15 turns) the colony
/// modules take their demand off the market and prices drift a tenth of the way back to the
/// resource's base price. Launches (campaign) lower the offworld price, which recovers the same way.
/// </summary>
public class MarketServer : MarketClient, IMarketServer
{
	/// <summary>
	/// Turns between two market turns (GameServer.doUpdate calls doTurn every 15th turn).
	/// </summary>
	const int TURNS_PER_MARKET_TURN = 15;

	public MarketServer() { }
	public MarketServer(IGameClient pGame) : base(pGame) { }

	int getBaseOffworldPrice(ResourceType eResource)
	{
		return infos().resource(eResource).miMarketPrice * infos().resource(eResource).miLaunchQuantity;
	}

	public void init(IGameServer pGame)
	{
		mGame = pGame;
		maiPrice = infos().resources().Select(pResource => getBasePrice(pResource.meType)).ToList();
		maiOffworldPrice = infos().resources().Select(pResource => getBaseOffworldPrice(pResource.meType)).ToList();
		makeAllDirty();
	}

	void setPrice(ResourceType eResource, int iNewValue)
	{
		if (getPrice(eResource) != iNewValue)
		{
			maiPrice[(int)eResource] = iNewValue;
			makeDirty(MarketDirtyType.maiPrice);
		}
	}

	void setOffworldPrice(ResourceType eResource, int iNewValue)
	{
		if (getWholeOffworldPrice(eResource) != iNewValue)
		{
			maiOffworldPrice[(int)eResource] = iNewValue;
			makeDirty(MarketDirtyType.maiOffworldPrice);
		}
	}

	public void doTurn()
	{
		foreach (InfoResource pResource in infos().resources())
		{
			ResourceType eResource = pResource.meType;
			int iDemand = 0;
			foreach (InfoModule pModule in infos().modules())
			{
				iDemand += gameClient().getModuleCount(pModule.meType) * pModule.maiResourceDemand[(int)eResource];
			}
			changeSupply(eResource, -iDemand * TURNS_PER_MARKET_TURN);

			int iPrice = getPrice(eResource);
			setPrice(eResource, iPrice + (getBasePrice(eResource) - iPrice) / 10);
			int iOffworldPrice = getWholeOffworldPrice(eResource);
			setOffworldPrice(eResource, iOffworldPrice + (getBaseOffworldPrice(eResource) - iOffworldPrice) / 10);
		}
	}

	/// <summary>
	/// iChange thousandths of a unit came onto the market (sold, produced by an event) or left it
	/// (bought, when negative).
	/// </summary>
	public void changeSupply(ResourceType eResource, int iChange)
	{
		if (iChange != 0)
		{
			setPrice(eResource, priceAfterSupply(eResource, getPrice(eResource), iChange));
		}
	}

	/// <summary>
	/// iQuantity whole units were launched: each lowers the offworld price by 1%, never below
	/// the colony market's base price.
	/// </summary>
	public void doLaunch(ResourceType eResource, int iQuantity)
	{
		int iPrice = getWholeOffworldPrice(eResource) * Math.Max(0, 100 - iQuantity) / 100;
		setOffworldPrice(eResource, Math.Max(infos().resource(eResource).miMarketPrice, iPrice));
	}
}
