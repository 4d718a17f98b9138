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

	public int getRepairResourceCost(ResourceType eResource)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getRepairMoneyCost()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool canAbandon()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool canRepair(bool bTestMoney)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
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
	public bool isHidden(PlayerType ePlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getRate()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
}
