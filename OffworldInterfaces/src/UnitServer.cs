using System;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Server side of a unit; the harvest and plunder quantities and the distance covered toward the
/// next tile are server-only. A unit moves tile by tile toward tileTargetBase() and does its
/// mission's work when it stands on that tile.
/// </summary>
public class UnitServer : UnitClient, IUnitServer
{
	protected int miHarvestQuantity;
	protected int miPlunderQuantity;
	/// <summary>
	/// Thousandths of a world unit covered since the unit last stepped to a new tile.
	/// </summary>
	protected int miMoveProgress;

	public UnitServer() { }
	public UnitServer(IGameClient pGame) : base(pGame) { }

	protected IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	/// <summary>
	/// The unit starts on pTile with no mission and no cargo; createUnit gives it its mission next.
	/// </summary>
	public void init(IGameServer pGame, int iID, PlayerType eOwner, UnitType eType, BuildingType eConstructionType, ITileServer pTile)
	{
		mGame = pGame;

		miID = iID;
		meOwner = eOwner;
		meType = eType;
		meConstructionType = eConstructionType;
		miTileID = pTile.getID();
		miTargetBaseTileID = pTile.getID();
		meMission = MissionType.NONE;
		miMissionData = -1;
		meCargoResource = ResourceType.NONE;
		miCargoQuantity = 0;

		makeAllDirty();
	}

	/// <summary>
	/// Takes the unit's mission off its target tile; PlayerServer.killUnit then unregisters it.
	/// </summary>
	public void kill()
	{
		changeMissionCount(-1);
	}

	/// <summary>
	/// A unit heading to build counts as a construction of every resource its building yields; a
	/// unit carrying cargo costs its owner gas while it travels.
	/// </summary>
	public void AI_update()
	{
		PlayerServer pOwner = (PlayerServer)ownerServer();

		if (getConstructionType() != BuildingType.NONE && (meMission == MissionType.CONSTRUCT || meMission == MissionType.CLAIM_CONSTRUCT))
		{
			for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				if (Utils.isBuildingYield(getConstructionType(), eResource))
				{
					pOwner.AI_changeResourceConstructionCount(eResource, 1);
				}
			}
		}

		if (hasCargoAny() && miTileID != miTargetBaseTileID && pOwner.getGasResource() != ResourceType.NONE)
		{
			pOwner.AI_changeResourceRateAverage(pOwner.getGasResource(), pOwner.getGas(getType()));
		}
	}

	public ITileServer tileServer()
	{
		return (ITileServer)tileClient();
	}
	public IPlayerServer ownerServer()
	{
		return gameServer().playerServer(getOwner());
	}

	/// <summary>
	/// Moves the unit's mission count from the old data tile to the new one and heads for the new
	/// data tile; with no data tile the unit heads home to its owner's closest HQ.
	/// </summary>
	public void setMissionInfo(MissionType eMission, int iData)
	{
		changeMissionCount(-1);

		if (meMission != eMission)
		{
			meMission = eMission;
			makeDirty(UnitDirtyType.meMission);
		}
		if (miMissionData != iData)
		{
			miMissionData = iData;
			makeDirty(UnitDirtyType.miMissionData);
		}

		changeMissionCount(1);

		setTargetBaseTileID((iData != -1) ? iData : getHomeTileID());
	}
	public int getHarvestQuantity()
	{
		return miHarvestQuantity;
	}
	public void setHarvestQuantity(int iNewValue)
	{
		miHarvestQuantity = iNewValue;
	}
	public void setPlunderQuantity(int iNewValue)
	{
		miPlunderQuantity = iNewValue;
	}

	/// <summary>
	/// Loads iQuantity thousandths of eResource; NONE empties the unit.
	/// </summary>
	public void setCargo(ResourceType eResource, int iQuantity)
	{
		if (meCargoResource != eResource)
		{
			meCargoResource = eResource;
			makeDirty(UnitDirtyType.meCargoResource);
		}
		if (miCargoQuantity != iQuantity)
		{
			miCargoQuantity = iQuantity;
			makeDirty(UnitDirtyType.miCargoQuantity);
		}
	}

	/// <summary>
	/// One turn of the unit (PlayerServer.doTurn): a plunderer first waits on its tile for cargo to
	/// rob; then the unit travels and, once on its target tile, does its mission.
	/// </summary>
	public void doTurn()
	{
		if (miPlunderQuantity > 0)
		{
			doPlunder();
			if (miPlunderQuantity > 0)
			{
				return;
			}
		}

		if (miTileID != miTargetBaseTileID)
		{
			move();
		}

		if (miTileID == miTargetBaseTileID)
		{
			arrive();
		}
	}

	private void changeMissionCount(int iChange)
	{
		if (meMission != MissionType.NONE && miMissionData != -1)
		{
			((TileServer)gameServer().tileServer(miMissionData)).changeUnitMissionCount(getOwner(), meMission, iChange);
		}
	}

	private int getHomeTileID()
	{
		IHQServer pHQ = ownerServer().findClosestHQServer(tileServer());
		return (pHQ != null) ? pHQ.getTileID() : miTileID;
	}

	private void setTileID(int iNewValue)
	{
		if (miTileID != iNewValue)
		{
			miTileID = iNewValue;
			makeDirty(UnitDirtyType.miTileID);
		}
	}

	private void setTargetBaseTileID(int iNewValue)
	{
		if (miTargetBaseTileID != iNewValue)
		{
			miTargetBaseTileID = iNewValue;
			makeDirty(UnitDirtyType.miTargetBaseTileID);
		}
	}

	/// <summary>
	/// Covers getUnitMovement world units each turn and steps from tile to tile toward the target
	/// while the distance between tile centres is covered. Cargo costs the owner gas each turn on
	/// the way; with teleportation cargo arrives at once.
	/// </summary>
	private void move()
	{
		PlayerServer pOwner = (PlayerServer)ownerServer();
		ITileServer pTarget = gameServer().tileServer(miTargetBaseTileID);

		if (hasCargoAny())
		{
			if (pOwner.isTeleportation())
			{
				setTileID(miTargetBaseTileID);
				miMoveProgress = 0;
				return;
			}

			ResourceType eGas = pOwner.getGasResource();
			int iGas = pOwner.getGas(getType());
			if (eGas != ResourceType.NONE && iGas != 0)
			{
				pOwner.changeResourceStockpile(eGas, iGas, true);
				pOwner.changeResourceRate(eGas, iGas);
			}
		}

		miMoveProgress += gameServer().getUnitMovement(getType(), pOwner.getHQ(), tileClient(), pTarget) * 1000;

		while (miTileID != miTargetBaseTileID)
		{
			ITileServer pCurrent = tileServer();
			ITileServer pNext = null;
			int iBestDistance = Utils.stepDistanceTile(pCurrent, pTarget);
			foreach (ITileServer pAdjacent in gameServer().tileServerAdjacentAll(pCurrent))
			{
				int iDistance = Utils.stepDistanceTile(pAdjacent, pTarget);
				if (iDistance < iBestDistance)
				{
					pNext = pAdjacent;
					iBestDistance = iDistance;
				}
			}
			if (pNext == null)
			{
				break;
			}

			int iCost = (int)(Utils.getDistance2D(pCurrent.getWorldPosition(), pNext.getWorldPosition()) * 1000);
			if (miMoveProgress < iCost)
			{
				break;
			}
			miMoveProgress -= iCost;
			setTileID(pNext.getID());
		}

		if (miTileID == miTargetBaseTileID)
		{
			miMoveProgress = 0;
		}
	}

	/// <summary>
	/// Robs the cargo of another team's unit on or next to this tile, then takes it home; when the
	/// waiting time runs out with nothing robbed, the unit goes home empty.
	/// </summary>
	private void doPlunder()
	{
		miPlunderQuantity--;

		foreach (IUnitServer pUnit in gameServer().getUnitDictionary().Values.Cast<IUnitServer>().ToList())
		{
			if (pUnit != this && pUnit.getTeam() != getTeam() && pUnit.hasCargoAny() && Utils.stepDistanceTile(pUnit.tileServer(), tileServer()) <= 1)
			{
				UnitServer pVictim = (UnitServer)pUnit;
				setCargo(pVictim.meCargoResource, pVictim.miCargoQuantity);
				pVictim.ownerServer().killUnit(pVictim);
				miPlunderQuantity = 0;
				setMissionInfo(MissionType.SHIP_HQ, getHomeTileID());
				return;
			}
		}

		if (miPlunderQuantity == 0)
		{
			setMissionInfo(MissionType.NONE, -1);
		}
	}

	/// <summary>
	/// The unit stands on its target tile: claim and construction units claim, start the
	/// construction or the repair and are used up; a harvester mines; cargo is delivered to the
	/// owner (SHIP_HQ) or, with no mission, to the owner's building on the tile (a supply run).
	/// </summary>
	private void arrive()
	{
		PlayerServer pOwner = (PlayerServer)ownerServer();
		ITileServer pTile = tileServer();

		switch (meMission)
		{
			case MissionType.CLAIM:
				setMissionInfo(MissionType.NONE, -1);
				pOwner.finishClaim(pTile);
				pOwner.killUnit(this);
				break;

			case MissionType.CLAIM_CONSTRUCT:
				setMissionInfo(MissionType.NONE, -1);
				pOwner.finishClaim(pTile);
				constructHere();
				break;

			case MissionType.CONSTRUCT:
				// A construction unit that beat its claim unit to the tile waits for the claim.
				if (pTile.getOwner() != getOwner() && pTile.getUnitMissionCount(getOwner(), MissionType.CLAIM) > 0)
				{
					break;
				}
				setMissionInfo(MissionType.NONE, -1);
				constructHere();
				break;

			case MissionType.REPAIR:
				{
					setMissionInfo(MissionType.NONE, -1);
					IConstructionServer pConstruction = pTile.constructionServer();
					if (pConstruction != null && pConstruction.getOwner() == getOwner() && pConstruction.isDamaged())
					{
						pConstruction.startRepairConstruction();
					}
					pOwner.killUnit(this);
				}
				break;

			case MissionType.MINE:
				doHarvest();
				break;

			case MissionType.SHIP_HQ:
				if (hasCargoAny())
				{
					pOwner.changeResourceStockpile(getCargoResource(), miCargoQuantity, false);
				}
				pOwner.killUnit(this);
				break;

			default:
				if (hasCargoAny())
				{
					IBuildingServer pBuilding = pTile.buildingServer();
					if (pBuilding != null && pBuilding.getOwner() == getOwner())
					{
						pBuilding.changeResourceStockpile(getCargoResource(), miCargoQuantity, false);
					}
					else
					{
						pOwner.changeResourceStockpile(getCargoResource(), miCargoQuantity, false);
					}
				}
				pOwner.killUnit(this);
				break;
		}
	}

	private void constructHere()
	{
		PlayerServer pOwner = (PlayerServer)ownerServer();
		ITileServer pTile = tileServer();

		if (getConstructionType() != BuildingType.NONE && pTile.getOwner() == getOwner() && pOwner.canConstructTile(pTile, getConstructionType(), false, false, false))
		{
			pOwner.createConstruction(getConstructionType(), pTile, true);
		}

		pOwner.killUnit(this);
	}

	/// <summary>
	/// Mines the tile for miHarvestQuantity turns at the unit's mining rate, keeping to the
	/// resource worth most on the first turn, then takes the load home.
	/// </summary>
	private void doHarvest()
	{
		PlayerServer pOwner = (PlayerServer)ownerServer();
		ITileServer pTile = tileServer();
		int iMining = infos().unit(getType()).miMining;

		if (miHarvestQuantity > 0 && getCargoResource() == ResourceType.NONE)
		{
			ResourceType eBestResource = ResourceType.NONE;
			int iBestValue = 0;
			for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				int iValue = gameServer().resourceMiningTile(BuildingType.NONE, eResource, pTile, getOwner(), iMining, 0, false) * gameServer().marketServer().getWholePrice(eResource);
				if (iValue > iBestValue)
				{
					eBestResource = eResource;
					iBestValue = iValue;
				}
			}
			if (eBestResource == ResourceType.NONE)
			{
				miHarvestQuantity = 0;
			}
			else
			{
				setCargo(eBestResource, 0);
			}
		}

		if (miHarvestQuantity > 0)
		{
			setCargo(getCargoResource(), miCargoQuantity + gameServer().resourceMiningTile(BuildingType.NONE, getCargoResource(), pTile, getOwner(), iMining, 0, false));
			miHarvestQuantity--;
		}

		if (miHarvestQuantity <= 0)
		{
			if (hasCargoAny())
			{
				setMissionInfo(MissionType.SHIP_HQ, getHomeTileID());
			}
			else
			{
				setMissionInfo(MissionType.NONE, -1);
			}
		}
	}
}
