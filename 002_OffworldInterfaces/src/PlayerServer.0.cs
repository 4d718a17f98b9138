using System;
using System.Collections.Generic;
using System.IO;
using OffworldInterfaces;

/// <summary>
/// First part of PlayerServer: the server-only fields (AI bookkeeping, order and message
/// counters), construction, setup and the per-turn entry points GameServer calls.
/// </summary>
public partial class PlayerServer : PlayerClient, IPlayerServer
{
	protected List<bool> mabCanProduceResource = new List<bool>();
	protected List<int> maiAIResourceConstructionCount = new List<int>();
	protected List<int> maiAIResourceLifeSupport = new List<int>();
	protected List<int> maiAIResourceProductionCount = new List<int>();
	protected List<int> maiAIResourceRateAverage = new List<int>();
	protected List<int> maiOrderInfosIndex = new List<int>();
	protected List<int> maiRealBuildingOrderCount = new List<int>();
	protected bool mbAIUpdated;
	protected int miAIForceConstruct;
	protected int miNextMessageID;
	protected int miRealSpecialBuildingCount;

	public PlayerServer() { }
	public PlayerServer(IGameClient pGame) : base(pGame) { }

	public IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	void SerializeServer(object stream)
	{
		SimplifyIO.Data(stream, ref mabCanProduceResource, (int)infos().resourcesNum(), "CanProduceResource_");
		SimplifyIO.Data(stream, ref maiAIResourceConstructionCount, (int)infos().resourcesNum(), "AIResourceConstructionCount_");
		SimplifyIO.Data(stream, ref maiAIResourceLifeSupport, (int)infos().resourcesNum(), "AIResourceLifeSupport_");
		SimplifyIO.Data(stream, ref maiAIResourceProductionCount, (int)infos().resourcesNum(), "AIResourceProductionCount_");
		SimplifyIO.Data(stream, ref maiAIResourceRateAverage, (int)infos().resourcesNum(), "AIResourceRateAverage_");
		SimplifyIO.Data(stream, ref maiOrderInfosIndex, (int)OrderType.NUM_TYPES, "OrderInfosIndex_");
		SimplifyIO.Data(stream, ref maiRealBuildingOrderCount, (int)OrderType.NUM_TYPES, "RealBuildingOrderCount_");
		SimplifyIO.Data(stream, ref mbAIUpdated, "AIUpdated");
		SimplifyIO.Data(stream, ref miAIForceConstruct, "AIForceConstruct");
		SimplifyIO.Data(stream, ref miNextMessageID, "NextMessageID");
		SimplifyIO.Data(stream, ref miRealSpecialBuildingCount, "RealSpecialBuildingCount");
	}

	/// <summary>
	/// The client values, then the server-only fields.
	/// </summary>
	public void writeValues(BinaryWriter stream, bool bAll)
	{
		writeClientValues(stream, bAll);
		SerializeServer(stream);
	}
	public void readValues(BinaryReader stream, bool bAll)
	{
		readClientValues(stream, bAll);
		SerializeServer(stream);
	}

	public void init(IGameServer pGame, PlayerType ePlayer, TeamType eTeam, PersonalityType ePersonality, CorporationType eCorporation, HandicapType eHandicap, GenderType eGender, bool bHuman, string zName, string zPseudonym, ColorType eColor)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void initPost()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	/// <summary>
	/// Rebuilds the server-only fields from a client copy of this player (GameServer.rebuildFromClient).
	/// </summary>
	public void rebuildFromClient(IPlayerClient pPlayerClient)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	/// <summary>
	/// Hands this player's company over to pNewOwner after a takeover.
	/// </summary>
	public void convert(PlayerServer pNewOwner)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void doTurn()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void doTurnStockpileNegative()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void doTurnStockpilePositive()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void doScan()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void buyShares(PlayerType ePlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void buyout(PlayerType ePlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	private void doGasResource()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	private int getScanDelay()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	private void updateConnectedBuildings()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
}
