using System;
using OffworldInterfaces;

/// <summary>
/// Server side of a colony module.
/// </summary>
public class ModuleServer : ModuleClient, IModuleServer
{
	public ModuleServer() { }
	public ModuleServer(IGameClient pGame) : base(pGame) { }

	public void init(IGameServer pGame, int iID, ModuleType eType, ITileServer pTile)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
}
