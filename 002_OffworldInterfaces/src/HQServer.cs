using System;
using OffworldInterfaces;

/// <summary>
/// Server side of a headquarters.
/// </summary>
public class HQServer : HQClient, IHQServer
{
	public HQServer() { }
	public HQServer(IGameClient pGame) : base(pGame) { }

	protected IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	public void init(IGameServer pGame, int iID, PlayerType eOwner, ITileServer pTile)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void doTurn()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void AI_update()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void upgrade()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void setOwner(PlayerType eNewValue)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void changeLevel(int iChange)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public ITileServer tileServer()
	{
		return gameServer().tileServer(getTileID());
	}
	public IPlayerServer ownerServer()
	{
		return gameServer().playerServer(getOwner());
	}
}
