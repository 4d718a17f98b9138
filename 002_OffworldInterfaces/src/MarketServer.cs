using System;
using OffworldInterfaces;

/// <summary>
/// Server side of the market; only this side moves prices.
/// </summary>
public class MarketServer : MarketClient, IMarketServer
{
	public MarketServer() { }
	public MarketServer(IGameClient pGame) : base(pGame) { }

	public void init(IGameServer pGame)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void doTurn()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void changeSupply(ResourceType eResource, int iChange)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void doLaunch(ResourceType eResource, int iQuantity)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
}
