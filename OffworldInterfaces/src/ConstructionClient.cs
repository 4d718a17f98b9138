using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Client copy of a construction site.
/// </summary>
public class ConstructionClient : IConstructionClient
{
	protected IGameClient mGame = null;

	public ConstructionClient() { }
	public ConstructionClient(IGameClient pGame) { mGame = pGame; }

	protected IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

	public enum ConstructionDirtyType
	{
		FIRST = 0,
		meOwner,
		miConstruction,
		miDamage,

		NUM_TYPES
	}

	private HashSet<ConstructionDirtyType> mseDirtyBits = new HashSet<ConstructionDirtyType>();

	private bool isDirty(ConstructionDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(ConstructionDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty()
	{
		for (ConstructionDirtyType i = 0; i < ConstructionDirtyType.NUM_TYPES; i++)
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
	protected int miConstruction;
	protected int miDamage;
	protected PlayerType meOwner = PlayerType.NONE;
	protected BuildingType meType = BuildingType.NONE;

	void SerializeClient(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		// ID, tile and type are fixed from init on, so they ride on FIRST.
		if (isDirty(ConstructionDirtyType.FIRST) || bAll)
		{
			SimplifyIO.Data(stream, ref miID, "ID");
			SimplifyIO.Data(stream, ref miTileID, "TileID");
			SimplifyIO.Data(stream, ref meType, "Type");
		}
		if (isDirty(ConstructionDirtyType.meOwner) || bAll)
			SimplifyIO.Data(stream, ref meOwner, "Owner");
		if (isDirty(ConstructionDirtyType.miConstruction) || bAll)
			SimplifyIO.Data(stream, ref miConstruction, "Construction");
		if (isDirty(ConstructionDirtyType.miDamage) || bAll)
			SimplifyIO.Data(stream, ref miDamage, "Damage");
	}

	public void writeClientValues(BinaryWriter stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}
	public void readClientValues(BinaryReader stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}

	protected IPlayerClient ownerClient()
	{
		return gameClient().playerClient(getOwner());
	}

	/// <summary>
	/// Repairing a wrecked building costs half the resources of building it.
	/// </summary>
	public int getRepairResourceCost(ResourceType eResource)
	{
		return ownerClient().getBuildingResourceCost(getType(), eResource) / 2;
	}
	/// <summary>
	/// Market cost of the repair resources the owner lacks.
	/// </summary>
	public int getRepairMoneyCost()
	{
		int iCost = 0;
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			iCost += ownerClient().getNeededResourceCost(eResource, getRepairResourceCost(eResource));
		}
		return iCost;
	}
	/// <summary>
	/// Only a living owner who really holds the tile can give the site up.
	/// </summary>
	public bool canAbandon()
	{
		return ownerClient().isAlive() && tileClient().getRealOwner() == getOwner();
	}
	/// <summary>
	/// A wreck can be repaired by its living owner while no repair unit is already on its way.
	/// </summary>
	public bool canRepair(bool bTestMoney)
	{
		if (!isDamaged())
		{
			return false;
		}

		IPlayerClient pOwner = ownerClient();
		if (!pOwner.isAlive() || tileClient().getRealOwner() != getOwner())
		{
			return false;
		}

		if (tileClient().getUnitMissionCount(getOwner(), MissionType.REPAIR) > 0)
		{
			return false;
		}

		if (bTestMoney)
		{
			int iCost = getRepairMoneyCost();
			if (pOwner.isHuman() && infos().rulesSet(gameClient().getRulesSet()).mbNoAutoBuy)
			{
				if (iCost > 0)
				{
					return false;
				}
			}
			else if (iCost > pOwner.getMoney())
			{
				return false;
			}
		}

		return true;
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
	public int getConstruction()
	{
		return miConstruction;
	}
	public int getDamage()
	{
		return miDamage;
	}
	public bool isDamaged()
	{
		return getDamage() > 0;
	}
	public PlayerType getOwner()
	{
		return meOwner;
	}
	public BuildingType getType()
	{
		return meType;
	}
	/// <summary>
	/// A site on a wrong-building tile is hidden from the teams that are shown the wrong building.
	/// </summary>
	public bool isHidden(PlayerType ePlayer)
	{
		return !tileClient().showCorrectBuilding(gameClient().playerClient(ePlayer).getTeam());
	}
	/// <summary>
	/// Construction points gained per turn: none while wrecked or frozen, two on a doubled tile,
	/// one otherwise.
	/// </summary>
	public int getRate()
	{
		if (isDamaged() || tileClient().isFrozen())
		{
			return 0;
		}

		return tileClient().isDouble() ? 2 : 1;
	}
}
