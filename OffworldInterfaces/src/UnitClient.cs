using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Client copy of a unit. Cargo is kept in thousandths of a unit.
/// </summary>
public class UnitClient : IUnitClient
{
	protected IGameClient mGame = null;

	public UnitClient() { }
	public UnitClient(IGameClient pGame) { mGame = pGame; }

	protected IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

	public enum UnitDirtyType
	{
		FIRST = 0,
		miTileID,
		miTargetBaseTileID,
		meMission,
		miMissionData,
		meCargoResource,
		miCargoQuantity,

		NUM_TYPES
	}

	private HashSet<UnitDirtyType> mseDirtyBits = new HashSet<UnitDirtyType>();

	private bool isDirty(UnitDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(UnitDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty()
	{
		for (UnitDirtyType i = 0; i < UnitDirtyType.NUM_TYPES; i++)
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
	protected int miTargetBaseTileID = -1;
	protected int miMissionData = -1;
	protected int miCargoQuantity;
	protected PlayerType meOwner = PlayerType.NONE;
	protected UnitType meType = UnitType.NONE;
	protected BuildingType meConstructionType = BuildingType.NONE;
	protected MissionType meMission = MissionType.NONE;
	protected ResourceType meCargoResource = ResourceType.NONE;

	void SerializeClient(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		// ID, owner, type and construction type are fixed from init on, so they ride on FIRST.
		if (isDirty(UnitDirtyType.FIRST) || bAll)
		{
			SimplifyIO.Data(stream, ref miID, "ID");
			SimplifyIO.Data(stream, ref meOwner, "Owner");
			SimplifyIO.Data(stream, ref meType, "Type");
			SimplifyIO.Data(stream, ref meConstructionType, "ConstructionType");
		}
		if (isDirty(UnitDirtyType.miTileID) || bAll)
			SimplifyIO.Data(stream, ref miTileID, "TileID");
		if (isDirty(UnitDirtyType.miTargetBaseTileID) || bAll)
			SimplifyIO.Data(stream, ref miTargetBaseTileID, "TargetBaseTileID");
		if (isDirty(UnitDirtyType.meMission) || bAll)
			SimplifyIO.Data(stream, ref meMission, "Mission");
		if (isDirty(UnitDirtyType.miMissionData) || bAll)
			SimplifyIO.Data(stream, ref miMissionData, "MissionData");
		if (isDirty(UnitDirtyType.meCargoResource) || bAll)
			SimplifyIO.Data(stream, ref meCargoResource, "CargoResource");
		if (isDirty(UnitDirtyType.miCargoQuantity) || bAll)
			SimplifyIO.Data(stream, ref miCargoQuantity, "CargoQuantity");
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
	/// Drawn for its own team, and for another team while some player of that team sees the tile
	/// the unit is on.
	/// </summary>
	public bool shouldRender(TeamType eVisibleTeam)
	{
		if (getTeam() == eVisibleTeam)
		{
			return true;
		}

		foreach (IPlayerClient pPlayer in gameClient().getPlayerClientAll())
		{
			if (pPlayer.getTeam() == eVisibleTeam && tileClient().getVisibility(pPlayer.getPlayer()) == VisibilityType.VISIBLE)
			{
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// Known to its own team always, to others while they see the tile it is on or the tile it is
	/// heading for.
	/// </summary>
	public bool isRevealed(PlayerType ePlayer)
	{
		if (gameClient().playerClient(ePlayer).getTeam() == getTeam())
		{
			return true;
		}

		if (tileClient().getVisibility(ePlayer) == VisibilityType.VISIBLE)
		{
			return true;
		}

		ITileClient pTarget = tileTargetBase();
		return pTarget != null && pTarget.getVisibility(ePlayer) == VisibilityType.VISIBLE;
	}

	public int getID()
	{
		return miID;
	}
	public UnitType getType()
	{
		return meType;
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
	/// <summary>
	/// Units move from tile to tile, so a unit stands at the centre of its current tile.
	/// </summary>
	public Vector3 getWorldPosition()
	{
		return tileClient().getWorldPosition();
	}
	public ITileClient tileClient()
	{
		return gameClient().tileClient(miTileID);
	}
	/// <summary>
	/// The tile the unit heads back to; none while it has no base.
	/// </summary>
	public ITileClient tileTargetBase()
	{
		return (miTargetBaseTileID != -1) ? gameClient().tileClient(miTargetBaseTileID) : null;
	}
	public MissionInfo getMissionInfo()
	{
		return new MissionInfo(meMission, miMissionData);
	}
	public BuildingType getConstructionType()
	{
		return meConstructionType;
	}
	public ResourceType getCargoResource()
	{
		return meCargoResource;
	}
	public int getWholeCargoQuantity()
	{
		return miCargoQuantity / 1000;
	}
	public bool hasCargoAny()
	{
		return getCargoResource() != ResourceType.NONE && miCargoQuantity > 0;
	}
}
