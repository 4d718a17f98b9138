using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Client copy of a headquarters. Consumption is kept in thousandths of a unit.
/// </summary>
public class HQClient : IHQClient
{
	protected IGameClient mGame = null;

	public HQClient() { }
	public HQClient(IGameClient pGame) { mGame = pGame; }

	protected IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

	public enum HQDirtyType
	{
		FIRST = 0,
		meOwner,
		meLevel,
		maiResourceConsumed,

		NUM_TYPES
	}

	private HashSet<HQDirtyType> mseDirtyBits = new HashSet<HQDirtyType>();

	private bool isDirty(HQDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(HQDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty()
	{
		for (HQDirtyType i = 0; i < HQDirtyType.NUM_TYPES; i++)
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
	protected PlayerType meOwner = PlayerType.NONE;
	protected PlayerType meFoundingOwner = PlayerType.NONE;
	protected HQType meOriginalType = HQType.NONE;
	protected HQLevelType meLevel = HQLevelType.NONE;
	protected List<int> maiResourceConsumed = new List<int>();

	void SerializeClient(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		// ID, tile, founder and original type are fixed from init on, so they ride on FIRST.
		if (isDirty(HQDirtyType.FIRST) || bAll)
		{
			SimplifyIO.Data(stream, ref miID, "ID");
			SimplifyIO.Data(stream, ref miTileID, "TileID");
			SimplifyIO.Data(stream, ref meFoundingOwner, "FoundingOwner");
			SimplifyIO.Data(stream, ref meOriginalType, "OriginalType");
		}
		if (isDirty(HQDirtyType.meOwner) || bAll)
			SimplifyIO.Data(stream, ref meOwner, "Owner");
		if (isDirty(HQDirtyType.meLevel) || bAll)
			SimplifyIO.Data(stream, ref meLevel, "Level");
		if (isDirty(HQDirtyType.maiResourceConsumed) || bAll)
			SimplifyIO.Data(stream, ref maiResourceConsumed, (int)infos().resourcesNum(), "ResourceConsumed_");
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
	/// Bonus to eResource that an HQ of type eHQ owned by ePlayer gets from pTile; outside a match
	/// pGame may be the client game or the server.
	/// </summary>
	public static int resourceBonus(ResourceType eResource, ITileClient pTile, PlayerType ePlayer, HQType eHQ, IGameClient pGame, IInfos pInfos)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int resourceBonus(ResourceType eResource)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public Vector3 getAverageWorldPosition()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int lifeSupport(ResourceType eResource, HQLevelType eHQLevel)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int lifeSupport(ResourceType eResource)
	{
		return lifeSupport(eResource, getLevel());
	}
	public int getUpgradeResourceCost(ResourceType eResource, HQLevelType eLevel)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getUpgradeMoneyCost()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	/// <summary>
	/// The HQ stands at the last HQ level.
	/// </summary>
	public bool isMaxUpgrade()
	{
		return (int)getLevel() >= (int)infos().HQLevelsNum() - 1;
	}
	public int getUpgradeClaims(HQLevelType eLevel)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool canUpgrade(bool bTestMoney)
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
	public PlayerType getOwner()
	{
		return meOwner;
	}
	public PlayerType getFoundingOwner()
	{
		return meFoundingOwner;
	}
	public HQType getOriginalType()
	{
		return meOriginalType;
	}
	public HQLevelType getLevel()
	{
		return meLevel;
	}
	public int getResourceConsumed(ResourceType eIndex)
	{
		return maiResourceConsumed[(int)eIndex];
	}
}
