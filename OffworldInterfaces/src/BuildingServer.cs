using System;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Server side of a building. A building works from the inputs in its own stockpile. One
/// connected to its owner's HQ fills that stockpile from the owner's and gives its yield straight
/// to the owner; one cut off gets its inputs by supply ships and keeps its yield until a cargo ship
/// takes a full shipment to the closest HQ. The building count belongs to the owner, the real
/// building count to the tile's real owner.
/// </summary>
public class BuildingServer : BuildingClient, IBuildingServer
{
	public BuildingServer() { }
	public BuildingServer(IGameClient pGame) : base(pGame) { }

	protected IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	public void init(IGameServer pGame, int iID, PlayerType eOwner, BuildingType eType, ITileServer pTile)
	{
		mGame = pGame;

		miID = iID;
		miTileID = pTile.getID();
		meOwner = eOwner;
		meType = eType;
		meVisibleType = eType;
		miConnections = 0;
		mbOff = false;
		mbWorked = false;
		maiConnectedBuilding = Enumerable.Repeat(-1, (int)DirectionType.NUM_TYPES).ToList();
		maiResourceStockpile = Enumerable.Repeat(0, (int)infos().resourcesNum()).ToList();
		maiResourceProduced = Enumerable.Repeat(0, (int)infos().resourcesNum()).ToList();

		makeAllDirty();

		((TileServer)pTile).setBuildingID(iID);
		((PlayerServer)ownerServer()).changeBuildingCount(eType, 1);
		realOwnerServer().changeRealBuildingCount(eType, 1);

		doVisibleType();
		updateConnectedBuildings();
		updateAdjacentConnections();
	}
	/// <summary>
	/// Frees the tile; PlayerServer.killBuilding then unregisters the building.
	/// </summary>
	public void kill()
	{
		((TileServer)tileServer()).setBuildingID(-1);
		((PlayerServer)ownerServer()).changeBuildingCount(getType(), -1);
		realOwnerServer().changeRealBuildingCount(getType(), -1);

		updateAdjacentConnections();
	}
	/// <summary>
	/// One turn (PlayerServer.doTurn). A running order building adds one to its order type's
	/// capacity and works while it has an order; another building works when a turn's worth of
	/// each input is in its own stockpile (a connected building first takes what it lacks from
	/// its owner's stockpile, as far as the owner has it), consumes it and yields. An
	/// entertainment building earns its profit; a running building pays its power. A cut-off
	/// building then asks for supplies (when its owner auto-supplies it, and always for an AI)
	/// and ships a full shipment; a connected one hands over what it still holds.
	/// </summary>
	public void doTurn()
	{
		PlayerServer pOwner = (PlayerServer)ownerServer();
		ITileServer pTile = tileServer();
		InfoBuilding pInfo = infos().building(getType());
		bool bConnected = pTile.isConnectedToHQ();

		updateConnectedBuildings();

		// Produced shows the whole units yielded this turn; the part below one unit carries on.
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			setResourceProduced(eResource, maiResourceProduced[(int)eResource] % 1000);
		}

		bool bWorked = false;

		if (!isStopped())
		{
			OrderType eOrder = infos().buildingClass(pInfo.meClass).meOrderType;
			if (eOrder != OrderType.NONE)
			{
				pOwner.changeOrderCapacity(eOrder, 1);
				bWorked = pOwner.updateOrderBuilding(eOrder, getID());
			}
			else
			{
				if (bConnected)
				{
					takeInputs(pOwner);
				}
				if (hasInputs(pOwner))
				{
					bWorked = true;
					consumeInputs(pOwner);
					produce(pOwner, bConnected);
				}
			}

			if (pInfo.miEntertainment > 0)
			{
				bWorked = true;
				int iProfit = getEntertainmentProfit();
				if (iProfit != 0)
				{
					pOwner.changeMoney(iProfit);
				}
			}

			ResourceType eEnergy = pOwner.getEnergyResource();
			int iPower = gameServer().powerConsumption(getType(), pTile, getOwner());
			if (iPower != 0 && eEnergy != ResourceType.NONE)
			{
				pOwner.changeResourceStockpile(eEnergy, -iPower, true);
				pOwner.changeResourceRate(eEnergy, -iPower);
			}
		}

		setWorked(bWorked);

		if (bConnected)
		{
			if (isYieldHeld())
			{
				sendResources(false);
			}
		}
		else
		{
			if (pOwner.isAutoSupplyBuildingsInput(getType()) || !pOwner.isHuman())
			{
				supplyBuilding(false);
			}

			for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				if (isYield(eResource) && getResourceStockpile(eResource) >= getResourceCapacity(eResource))
				{
					sendResources(false);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Counts what the building yields toward its owner's production counts and, unless it is
	/// switched off, its net rates toward the owner's rate averages.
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
			if (isYield(eResource))
			{
				pOwner.AI_changeResourceProductionCount(eResource, 1);
			}

			if (!isOff())
			{
				int iRate = gameServer().calculateRate(getType(), eResource, tileServer(), getOwner(), getConnections(), false, 100);
				if (iRate != 0)
				{
					pOwner.AI_changeResourceRateAverage(eResource, iRate);
				}
			}
		}
	}
	/// <summary>
	/// Ships everything the building holds, gives back its resources when the owner recycles
	/// scrap, and removes it.
	/// </summary>
	public void scrap()
	{
		if (!canScrap())
		{
			return;
		}

		PlayerServer pOwner = (PlayerServer)ownerServer();

		sendResources(true);

		if (pOwner.isRecycleScrap())
		{
			for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				int iCost = pOwner.getBuildingResourceCost(getType(), eResource);
				if (iCost > 0)
				{
					pOwner.changeWholeResourceStockpile(eResource, iCost, false);
				}
			}
		}

		pOwner.killBuilding(this);
	}
	/// <summary>
	/// Ships the whole units of what the building yields (bAll: everything it holds), one cargo
	/// ship per resource, to its owner's closest HQ. A connected building, an owner with
	/// teleportation or an owner without an HQ gets the resources at once.
	/// </summary>
	public void sendResources(bool bAll)
	{
		PlayerServer pOwner = (PlayerServer)ownerServer();
		IHQServer pHQ = pOwner.findClosestHQServer(tileServer());
		bool bDirect = tileServer().isConnectedToHQ() || pOwner.isTeleportation() || pHQ == null;

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			if (!bAll && !isYield(eResource))
			{
				continue;
			}

			int iQuantity = getResourceStockpile(eResource);
			if (!bAll)
			{
				iQuantity -= iQuantity % 1000;
			}
			if (iQuantity <= 0)
			{
				continue;
			}

			changeResourceStockpile(eResource, -iQuantity, false);

			if (bDirect)
			{
				pOwner.changeResourceStockpile(eResource, iQuantity, false);
			}
			else
			{
				UnitServer pUnit = (UnitServer)pOwner.createUnit(infos().Globals.SHIP_UNIT, BuildingType.NONE, tileServer());
				pUnit.setCargo(eResource, iQuantity);
				pUnit.setMissionInfo(MissionType.SHIP_HQ, pHQ.getTileID());
			}
		}
	}
	/// <summary>
	/// Sends a supply ship from the owner's closest HQ for each wanted input that has no ship on
	/// the way, enough to fill the building. bForce (the player's order) sends whenever there is
	/// room and buys what the owner lacks; the automatic supply sends only when less than a turn's
	/// input is left, and only what the owner has.
	/// </summary>
	public void supplyBuilding(bool bForce)
	{
		if (!canSupplyBuilding())
		{
			return;
		}

		PlayerServer pOwner = (PlayerServer)ownerServer();
		IHQServer pHQ = pOwner.findClosestHQServer(tileServer());
		if (pHQ == null)
		{
			return;
		}

		bool bMayBuy = bForce && !(pOwner.isHuman() && infos().rulesSet(gameServer().getRulesSet()).mbNoAutoBuy);

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			if (!wantsInput(eResource) || isBeingSupplied(eResource))
			{
				continue;
			}

			if (!bForce && getResourceStockpile(eResource) >= gameServer().resourceInput(getType(), eResource, tileServer(), getOwner(), false))
			{
				continue;
			}

			int iQuantity = getResourceSpace(eResource) / 1000;
			if (!bMayBuy)
			{
				iQuantity = Math.Min(iQuantity, pOwner.getWholeResourceStockpile(eResource, true));
			}
			if (iQuantity <= 0)
			{
				continue;
			}

			if (bMayBuy)
			{
				pOwner.spend(eResource, iQuantity);
			}
			else
			{
				pOwner.changeWholeResourceStockpile(eResource, -iQuantity, true);
			}

			UnitServer pUnit = (UnitServer)pOwner.createUnit(infos().Globals.SHIP_UNIT, BuildingType.NONE, pHQ.tileServer());
			pUnit.setCargo(eResource, iQuantity * 1000);
			pUnit.setMissionInfo(MissionType.NONE, getTileID());
		}
	}
	public ITileServer tileServer()
	{
		return gameServer().tileServer(getTileID());
	}
	public void toggleOff()
	{
		if (!canToggleOff())
		{
			return;
		}

		mbOff = !mbOff;
		makeDirty(BuildingDirtyType.mbOff);
	}
	public IPlayerServer ownerServer()
	{
		return gameServer().playerServer(getOwner());
	}
	/// <summary>
	/// Moves the building between the owners' lists and building counts (a takeover of the tile);
	/// the real building count stays with the tile's real owner.
	/// </summary>
	public void setOwner(PlayerType eNewValue)
	{
		if (getOwner() == eNewValue)
		{
			return;
		}

		PlayerServer pOldOwner = (PlayerServer)ownerServer();
		pOldOwner.removeBuilding(this);
		pOldOwner.changeBuildingCount(getType(), -1);

		meOwner = eNewValue;
		makeDirty(BuildingDirtyType.meOwner);

		PlayerServer pNewOwner = (PlayerServer)ownerServer();
		pNewOwner.addBuilding(getID());
		pNewOwner.changeBuildingCount(getType(), 1);
	}
	/// <summary>
	/// On a wrong-building tile the building shows as another building its owner could build,
	/// drawn at random; otherwise it shows as itself.
	/// </summary>
	public void doVisibleType()
	{
		BuildingType eVisible = getType();

		if (tileServer().isWrongBuilding())
		{
			List<BuildingType> aeDecoys = new List<BuildingType>();
			foreach (InfoBuilding pLoopBuilding in infos().buildings())
			{
				if (pLoopBuilding.meType != getType() && ownerClient().canEverConstruct(pLoopBuilding.meType, false, null))
				{
					aeDecoys.Add(pLoopBuilding.meType);
				}
			}
			if (aeDecoys.Count > 0)
			{
				eVisible = aeDecoys[gameServer().random().Next(aeDecoys.Count)];
			}
		}

		if (meVisibleType != eVisible)
		{
			meVisibleType = eVisible;
			makeDirty(BuildingDirtyType.meVisibleType);
		}
	}
	public void setConnectedBuilding(DirectionType eIndex, int iNewValue)
	{
		if (getConnectedBuilding(eIndex) != iNewValue)
		{
			maiConnectedBuilding[(int)eIndex] = iNewValue;
			makeDirty(BuildingDirtyType.maiConnectedBuilding);
		}
	}
	/// <summary>
	/// Recounts the neighbours this building connects with (tile.countConnections) and, for a
	/// connecting building, which neighbour it joins in each direction.
	/// </summary>
	public void updateConnectedBuildings()
	{
		int iConnections = tileClient().countConnections(getType(), getOwner(), false);
		if (miConnections != iConnections)
		{
			miConnections = iConnections;
			makeDirty(BuildingDirtyType.miConnections);
		}

		bool bConnects = infos().building(getType()).mbConnections;
		for (DirectionType eDirection = 0; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			int iBuildingID = -1;
			if (bConnects)
			{
				ITileServer pAdjacent = gameServer().tileServerAdjacent(tileServer(), eDirection);
				if (pAdjacent != null && pAdjacent.isBuilding())
				{
					IBuildingServer pOther = pAdjacent.buildingServer();
					if (pOther.getType() == getType() && pOther.getOwner() == getOwner() && isConnectionPossible(pAdjacent))
					{
						iBuildingID = pOther.getID();
					}
				}
			}
			setConnectedBuilding(eDirection, iBuildingID);
		}
	}
	/// <summary>
	/// bProduced also counts the change as produced here.
	/// </summary>
	public void changeResourceStockpile(ResourceType eIndex, int iChange, bool bProduced)
	{
		if (iChange != 0)
		{
			maiResourceStockpile[(int)eIndex] += iChange;
			makeDirty(BuildingDirtyType.maiResourceStockpile);
			if (bProduced)
			{
				changeResourceProduced(eIndex, iChange);
			}
		}
	}
	public void changeResourceProduced(ResourceType eIndex, int iChange)
	{
		if (iChange != 0)
		{
			maiResourceProduced[(int)eIndex] += iChange;
			makeDirty(BuildingDirtyType.maiResourceProduced);
		}
	}

	/// <summary>
	/// Adds the owner's extra capacity (patents) to a shipment.
	/// </summary>
	public override int getResourceCapacity(ResourceType eResource)
	{
		return base.getResourceCapacity(eResource) + ((PlayerServer)ownerServer()).getBuildingExtraCapacity(eResource);
	}

	private PlayerServer realOwnerServer()
	{
		IPlayerServer pRealOwner = tileServer().realOwnerServer();
		return (PlayerServer)(pRealOwner ?? ownerServer());
	}

	private bool isYield(ResourceType eResource)
	{
		return Utils.isBuildingYield(getType(), eResource);
	}

	private bool isYieldHeld()
	{
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			if (isYield(eResource) && getResourceStockpile(eResource) >= 1000)
			{
				return true;
			}
		}
		return false;
	}

	private bool isBeingSupplied(ResourceType eResource)
	{
		foreach (int iUnitID in ownerClient().getUnitList())
		{
			IUnitClient pUnit = gameClient().unitClient(iUnitID);
			if (pUnit.getCargoResource() == eResource && pUnit.tileTargetBase() == tileClient())
			{
				return true;
			}
		}
		return false;
	}

	private void setWorked(bool bNewValue)
	{
		if (mbWorked != bNewValue)
		{
			mbWorked = bNewValue;
			makeDirty(BuildingDirtyType.mbWorked);
		}
	}

	private void setResourceProduced(ResourceType eIndex, int iNewValue)
	{
		if (maiResourceProduced[(int)eIndex] != iNewValue)
		{
			maiResourceProduced[(int)eIndex] = iNewValue;
			makeDirty(BuildingDirtyType.maiResourceProduced);
		}
	}

	/// <summary>
	/// A turn's worth of each input the building does not get for free is in its own stockpile.
	/// </summary>
	private bool hasInputs(PlayerServer pOwner)
	{
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			int iInput = gameServer().resourceInput(getType(), eResource, tileServer(), getOwner(), false);
			if (iInput > 0 && !pOwner.isBuildingIgnoresInput(getType(), eResource, tileServer()) && getResourceStockpile(eResource) < iInput)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// A connected building tops its own stockpile up to a turn's input from its owner's (team
	/// shared) stockpile, taking no more than the owner has.
	/// </summary>
	private void takeInputs(PlayerServer pOwner)
	{
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			int iInput = gameServer().resourceInput(getType(), eResource, tileServer(), getOwner(), false);
			if (iInput <= 0 || pOwner.isBuildingIgnoresInput(getType(), eResource, tileServer()))
			{
				continue;
			}

			int iTake = Math.Min(iInput - getResourceStockpile(eResource), Math.Max(0, pOwner.getResourceStockpile(eResource, true)));
			if (iTake > 0)
			{
				pOwner.changeResourceStockpile(eResource, -iTake, true);
				changeResourceStockpile(eResource, iTake, false);
			}
		}
	}

	private void consumeInputs(PlayerServer pOwner)
	{
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			int iInput = gameServer().resourceInput(getType(), eResource, tileServer(), getOwner(), false);
			if (iInput <= 0 || pOwner.isBuildingIgnoresInput(getType(), eResource, tileServer()))
			{
				continue;
			}

			changeResourceStockpile(eResource, -iInput, false);
			pOwner.changeResourceInput(eResource, iInput);
			pOwner.changeResourceRate(eResource, -iInput);
			gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.BUILDING_CONSUMED, getOwner(), (int)eResource, iInput);
		}
	}

	private void produce(PlayerServer pOwner, bool bConnected)
	{
		InfoBuilding pInfo = infos().building(getType());

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			int iAmount = 0;
			if (pInfo.maiResourceMining[(int)eResource] > 0)
			{
				iAmount += gameServer().resourceMiningTile(getType(), eResource, tileServer(), getOwner(), pInfo.maiResourceMining[(int)eResource], getConnections(), false);
			}
			if (pInfo.maiResourceOutput[(int)eResource] > 0)
			{
				iAmount += gameServer().resourceOutput(getType(), eResource, tileServer(), getOwner(), getConnections(), false);
			}
			if (iAmount <= 0)
			{
				continue;
			}

			if (bConnected)
			{
				pOwner.changeResourceStockpile(eResource, iAmount, false);
				changeResourceProduced(eResource, iAmount);
			}
			else
			{
				changeResourceStockpile(eResource, iAmount, true);
			}
			pOwner.changeResourceOutput(eResource, iAmount);
			pOwner.changeResourceRate(eResource, iAmount);
			gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.PRODUCED, getOwner(), (int)eResource, iAmount);
		}
	}

	/// <summary>
	/// The neighbours' connection counts change when this building comes or goes.
	/// </summary>
	private void updateAdjacentConnections()
	{
		foreach (ITileServer pAdjacent in gameServer().tileServerAdjacentAll(tileServer()))
		{
			if (pAdjacent.isBuilding())
			{
				pAdjacent.buildingServer().updateConnectedBuildings();
			}
		}
	}
}
