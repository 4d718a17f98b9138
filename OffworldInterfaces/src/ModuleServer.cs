using System.Collections.Generic;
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
		mGame = pGame;
		miID = iID;
		meType = eType;
		miTileID = pTile.getID();
		InfoModule pInfo = infos().module(eType);
		// A module uses up its demand every turn.
		maiResourceConsumed = new List<int>(pInfo.maiResourceDemand);

		((TileServer)pTile).setModule(eType, iID);
		// The colony is public: its modules are revealed, and the reveal spreads from them
		// (GameServer.doModuleReveal).
		pTile.makeModuleRevealed();

		pGame.changeModuleCount(eType, 1);
		pGame.changeMaxPopulation(pInfo.miPopulation);
		pGame.changeLabor(pInfo.miLabor);

		makeAllDirty();
	}
}
