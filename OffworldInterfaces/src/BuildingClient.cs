using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Client copy of a building. Stockpiles and production are kept in thousandths of a unit; the
/// frozen/double/half/overload/virus states are the tile's.
/// </summary>
public class BuildingClient : IBuildingClient
{
	protected IGameClient mGame = null;

	public BuildingClient() { }
	public BuildingClient(IGameClient pGame) { mGame = pGame; }

	protected IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

	public enum BuildingDirtyType
	{
		FIRST = 0,
		meOwner,
		meVisibleType,
		miConnections,
		mbOff,
		mbWorked,
		maiConnectedBuilding,
		maiResourceStockpile,
		maiResourceProduced,

		NUM_TYPES
	}

	private HashSet<BuildingDirtyType> mseDirtyBits = new HashSet<BuildingDirtyType>();

	private bool isDirty(BuildingDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(BuildingDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty()
	{
		for (BuildingDirtyType i = 0; i < BuildingDirtyType.NUM_TYPES; i++)
		{
			makeDirty(i);
		}
	}

	public void clearDirty()
	{
		mseDirtyBits.Clear();
	}

	protected int miID = -1;
	protected int miTileID = -1;
	protected int miConnections;
	protected bool mbOff;
	protected bool mbWorked;
	protected PlayerType meOwner = PlayerType.NONE;
	protected BuildingType meType = BuildingType.NONE;
	protected BuildingType meVisibleType = BuildingType.NONE;
	protected List<int> maiConnectedBuilding = new List<int>();
	protected List<int> maiResourceStockpile = new List<int>();
	protected List<int> maiResourceProduced = new List<int>();

	void SerializeClient(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		// ID, tile and type are fixed from init on, so they ride on FIRST.
		if (isDirty(BuildingDirtyType.FIRST) || bAll)
		{
			SimplifyIO.Data(stream, ref miID, "ID");
			SimplifyIO.Data(stream, ref miTileID, "TileID");
			SimplifyIO.Data(stream, ref meType, "Type");
		}
		if (isDirty(BuildingDirtyType.meOwner) || bAll)
			SimplifyIO.Data(stream, ref meOwner, "Owner");
		if (isDirty(BuildingDirtyType.meVisibleType) || bAll)
			SimplifyIO.Data(stream, ref meVisibleType, "VisibleType");
		if (isDirty(BuildingDirtyType.miConnections) || bAll)
			SimplifyIO.Data(stream, ref miConnections, "Connections");
		if (isDirty(BuildingDirtyType.mbOff) || bAll)
			SimplifyIO.Data(stream, ref mbOff, "Off");
		if (isDirty(BuildingDirtyType.mbWorked) || bAll)
			SimplifyIO.Data(stream, ref mbWorked, "Worked");
		if (isDirty(BuildingDirtyType.maiConnectedBuilding) || bAll)
			SimplifyIO.Data(stream, ref maiConnectedBuilding, (int)DirectionType.NUM_TYPES, "ConnectedBuilding_");
		if (isDirty(BuildingDirtyType.maiResourceStockpile) || bAll)
			SimplifyIO.Data(stream, ref maiResourceStockpile, (int)infos().resourcesNum(), "ResourceStockpile_");
		if (isDirty(BuildingDirtyType.maiResourceProduced) || bAll)
			SimplifyIO.Data(stream, ref maiResourceProduced, (int)infos().resourcesNum(), "ResourceProduced_");
	}

	public void writeClientValues(BinaryWriter stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}
	public void readClientValues(BinaryReader stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}

	/// <summary>
	/// A living owner may scrap a building on a tile it really holds.
	/// </summary>
	public bool canScrap()
	{
		return ownerClient().isAlive() && tileClient().isOwnerReal();
	}
	/// <summary>
	/// A building cut off from its owner's HQ keeps what it yields until shipped.
	/// </summary>
	public bool canSendResourcesManual()
	{
		return !tileClient().isConnectedToHQ() && Utils.isBuildingYieldAny(getType());
	}
	/// <summary>
	/// A building cut off from its owner's HQ gets its inputs delivered.
	/// </summary>
	public bool canSupplyBuilding()
	{
		return !tileClient().isConnectedToHQ() && wantsAnyInput();
	}
	/// <summary>
	/// Money per turn an entertainment building earns at its owner's current entertainment.
	/// </summary>
	public int getEntertainmentProfit()
	{
		if (infos().building(getType()).miEntertainment <= 0)
		{
			return 0;
		}

		return gameClient().entertainmentProfit(getType(), ownerClient().getEntertainment(), tileClient(), getOwner(), false, false);
	}
	public bool isFrozen()
	{
		return tileClient().isFrozen();
	}
	public bool isDouble()
	{
		return tileClient().isDouble();
	}
	public bool isHalf()
	{
		return tileClient().isHalf();
	}
	public bool isOverload()
	{
		return tileClient().isOverload();
	}
	public bool isVirus()
	{
		return tileClient().isVirus();
	}
	/// <summary>
	/// Closed in the current hour for the building type eVisibleTeam is shown.
	/// </summary>
	public bool isClosed(TeamType eVisibleTeam)
	{
		return gameClient().buildingClosed(gameClient().getHour(), getVisibleType(eVisibleTeam));
	}
	public int calculateOpenCount(int iTurns, TeamType eVisibleTeam)
	{
		return gameClient().calculateOpenCount(iTurns, getVisibleType(eVisibleTeam));
	}
	/// <summary>
	/// Switched off, frozen, or closed in the current hour.
	/// </summary>
	public bool isStopped()
	{
		return isOff() || isFrozen() || isClosed(getTeam());
	}
	/// <summary>
	/// Thousandths of a resource the building holds before it ships them: one shipment.
	/// </summary>
	public virtual int getResourceCapacity(ResourceType eResource)
	{
		return infos().resource(eResource).miShipment * 1000;
	}
	public int getResourceSpace(ResourceType eResource)
	{
		return Math.Max(0, getResourceCapacity(eResource) - getResourceStockpile(eResource));
	}
	public bool wantsInput(ResourceType eResource)
	{
		return gameClient().buildingWantsInput(getType(), eResource, tileClient(), ownerClient());
	}
	public bool wantsAnyInput()
	{
		return gameClient().buildingWantsCount(getType(), tileClient(), ownerClient()) > 0;
	}
	/// <summary>
	/// A connecting building links with a neighbour on the same height.
	/// </summary>
	public bool isConnectionPossible(ITileClient pFromTile)
	{
		return infos().building(getType()).mbConnections && Utils.adjacentTiles(tileClient(), pFromTile) && pFromTile.getHeight() == tileClient().getHeight();
	}

	public int getID()
	{
		return miID;
	}
	public int getTileID()
	{
		return miTileID;
	}
	public ITileClient tileClient()
	{
		return gameClient().tileClient(getTileID());
	}
	public int getX()
	{
		return tileClient().getX();
	}
	public int getY()
	{
		return tileClient().getY();
	}
	public Vector3 getWorldPosition()
	{
		return tileClient().getWorldPosition();
	}
	public int getConnections()
	{
		return miConnections;
	}
	/// <summary>
	/// The building worked last turn: it had its inputs (or, for an order building, an order).
	/// </summary>
	public bool isWorked()
	{
		return mbWorked;
	}
	public bool canToggleOff()
	{
		return ownerClient().isAlive() && tileClient().isOwnerReal();
	}
	public bool isOff()
	{
		return mbOff;
	}
	public PlayerType getOwner()
	{
		return meOwner;
	}
	public IPlayerClient ownerClient()
	{
		return gameClient().playerClient(getOwner());
	}
	public TeamType getTeam()
	{
		return ownerClient().getTeam();
	}
	public BuildingType getType()
	{
		return meType;
	}
	public BuildingClassType getClass()
	{
		return infos().building(getType()).meClass;
	}
	public BuildingType getVisibleType()
	{
		return meVisibleType;
	}
	public BuildingType getVisibleType(TeamType eTeam)
	{
		return tileClient().showCorrectBuilding(eTeam) ? getType() : getVisibleType();
	}
	public int getConnectedBuilding(DirectionType eIndex)
	{
		return maiConnectedBuilding[(int)eIndex];
	}
	public int getResourceStockpile(ResourceType eIndex)
	{
		return maiResourceStockpile[(int)eIndex];
	}
	public int getWholeResourceStockpile(ResourceType eIndex)
	{
		return getResourceStockpile(eIndex) / 1000;
	}
	public int getWholeResourceProduced(ResourceType eIndex)
	{
		return maiResourceProduced[(int)eIndex] / 1000;
	}
}
