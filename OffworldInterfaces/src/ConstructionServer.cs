using System;
using OffworldInterfaces;

/// <summary>
/// Server side of a construction site. A new site is paid for when it is set up; a wreck (a
/// sabotaged building, damaged) waits for a repair unit and then builds back the damaged points.
/// The real construction count belongs to the tile's real owner.
/// </summary>
public class ConstructionServer : ConstructionClient, IConstructionServer
{
	public ConstructionServer() { }
	public ConstructionServer(IGameClient pGame) : base(pGame) { }

	protected IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	/// <summary>
	/// bNew: the owner pays the building's resources now (buying any shortfall) and the start of
	/// construction is announced; otherwise (a wreck) nothing is paid.
	/// </summary>
	public void init(IGameServer game, int iID, PlayerType eOwner, BuildingType eType, ITileServer pTile, bool bNew)
	{
		mGame = game;

		miID = iID;
		miTileID = pTile.getID();
		meOwner = eOwner;
		meType = eType;
		miConstruction = 0;
		miDamage = 0;

		makeAllDirty();

		((TileServer)pTile).setConstructionID(iID);
		realOwnerServer().changeRealConstructionCount(eType, 1);

		if (bNew)
		{
			PlayerServer pOwner = (PlayerServer)ownerServer();
			for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				int iCost = pOwner.getBuildingResourceCost(eType, eResource);
				if (iCost > 0)
				{
					gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.CONSTRUCTION_CONSUMED, eOwner, (int)eResource, iCost);
					pOwner.spend(eResource, iCost);
				}
			}

			gameServer().gameEventsServer().AddBuildingStartConstructionEvent(eOwner, eType, pTile.getID());
		}
	}

	/// <summary>
	/// Frees the tile. bRefund gives back the resources of the part not yet built (nothing for a
	/// wreck, which was never paid for).
	/// </summary>
	public void kill(bool bRefund)
	{
		if (bRefund && !isDamaged())
		{
			int iThreshold = infos().building(getType()).miConstructionThreshold;
			if (iThreshold > 0)
			{
				for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
				{
					int iRefund = ownerClient().getBuildingResourceCost(getType(), eResource) * (iThreshold - getConstruction()) / iThreshold;
					if (iRefund > 0)
					{
						ownerServer().changeWholeResourceStockpile(eResource, iRefund, false);
					}
				}
			}
		}

		((TileServer)tileServer()).setConstructionID(-1);
		realOwnerServer().changeRealConstructionCount(getType(), -1);
	}

	/// <summary>
	/// Every building the site will become yields a construction count to its owner's AI.
	/// </summary>
	public void AI_update(PlayerType ePlayer)
	{
		if (getOwner() != ePlayer)
		{
			return;
		}

		PlayerServer pOwner = (PlayerServer)ownerServer();
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			if (Utils.isBuildingYield(getType(), eResource))
			{
				pOwner.AI_changeResourceConstructionCount(eResource, 1);
			}
		}
	}
	public void abandon()
	{
		if (!canAbandon())
		{
			return;
		}

		((PlayerServer)ownerServer()).killConstruction(this, true);
	}
	/// <summary>
	/// Pays the repair resources and sends a repair unit from the owner's closest HQ; with no HQ
	/// the repair starts at once.
	/// </summary>
	public void repair()
	{
		if (!canRepair(true))
		{
			return;
		}

		PlayerServer pOwner = (PlayerServer)ownerServer();
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			int iCost = getRepairResourceCost(eResource);
			if (iCost > 0)
			{
				pOwner.spend(eResource, iCost);
			}
		}

		IHQServer pHQ = pOwner.findClosestHQServer(tileServer());
		if (pHQ == null)
		{
			startRepairConstruction();
			return;
		}

		IUnitServer pUnit = pOwner.createUnit(infos().Globals.CLAIM_UNIT, getType(), pHQ.tileServer());
		pUnit.setMissionInfo(MissionType.REPAIR, getTileID());
	}
	public ITileServer tileServer()
	{
		return gameServer().tileServer(getTileID());
	}
	/// <summary>
	/// One turn of building (PlayerServer.doTurn); true once the threshold is reached.
	/// </summary>
	public bool incrementConstruction()
	{
		int iThreshold = infos().building(getType()).miConstructionThreshold;
		int iRate = getRate();

		if (iRate > 0 && getConstruction() < iThreshold)
		{
			miConstruction = Math.Min(iThreshold, getConstruction() + iRate);
			makeDirty(ConstructionDirtyType.miConstruction);
		}

		return !isDamaged() && getConstruction() >= iThreshold;
	}
	/// <summary>
	/// The repair unit has arrived: the wreck becomes a site with its damaged points still to
	/// build.
	/// </summary>
	public void startRepairConstruction()
	{
		int iThreshold = infos().building(getType()).miConstructionThreshold;
		miConstruction = Math.Max(0, iThreshold - getDamage());
		makeDirty(ConstructionDirtyType.miConstruction);
		setDamage(0);
	}
	/// <summary>
	/// Replaces the site by the building; the first building of its class is announced to all.
	/// </summary>
	public void finishConstruction()
	{
		PlayerServer pOwner = (PlayerServer)ownerServer();
		ITileServer pTile = tileServer();
		BuildingType eBuilding = getType();
		BuildingClassType eClass = infos().building(eBuilding).meClass;

		pOwner.killConstruction(this, false);
		pOwner.createBuilding(eBuilding, pTile, true);

		bool bFirst = !gameServer().isBuildingClassFinished(eClass);
		if (bFirst)
		{
			gameServer().makeBuildingClassFinished(eClass);
			gameServer().addMessage(TextHelpers.TEXT("TEXT_BUILDING_FIRST_BUILT", pOwner.getNameText(), infos().building(eBuilding).meName.ToText()), AudioTypeT.NONE, gameServer().getTurnCount(), pTile);
		}

		gameServer().gameEventsServer().AddBuildingConstructedEvent(pOwner.getPlayer(), eBuilding, pTile.getID(), bFirst);
	}
	public void setDamage(int iNewValue)
	{
		if (getDamage() != iNewValue)
		{
			miDamage = iNewValue;
			makeDirty(ConstructionDirtyType.miDamage);
		}
	}
	public IPlayerServer ownerServer()
	{
		return gameServer().playerServer(getOwner());
	}
	/// <summary>
	/// Moves the site between the owners' lists (a takeover of the tile).
	/// </summary>
	public void setOwner(PlayerType eNewValue)
	{
		if (getOwner() == eNewValue)
		{
			return;
		}

		((PlayerServer)ownerServer()).removeConstruction(this);

		meOwner = eNewValue;
		makeDirty(ConstructionDirtyType.meOwner);

		((PlayerServer)ownerServer()).addConstruction(getID());
	}

	private PlayerServer realOwnerServer()
	{
		IPlayerServer pRealOwner = tileServer().realOwnerServer();
		return (PlayerServer)(pRealOwner ?? ownerServer());
	}
}
