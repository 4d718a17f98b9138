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
		bool bAdjacentMining = (pGame != null && ePlayer != PlayerType.NONE && pGame.playerClient(ePlayer).isAdjacentMining());
		ResourceLevelType eLevel = pTile.getResourceLevel(eResource, bAdjacentMining);
		if (eLevel <= ResourceLevelType.NONE)
		{
			return 0;
		}

		int iBonus = RESOURCE_BONUS * pInfos.resourceLevel(eLevel).miRate / 100;
		iBonus *= Math.Max(0, pInfos.HQ(eHQ).miHQBonusModifier + 100);
		iBonus /= 100;
		return iBonus;
	}

	/// <summary>
	/// Thousandths per turn an HQ draws from a footprint tile whose resource is at a level of rate
	/// 100 (medium).
	/// </summary>
	private const int RESOURCE_BONUS = 200;

	/// <summary>
	/// The HQ's centre tile and the footprint tiles of its original type that lie on the map.
	/// </summary>
	protected IEnumerable<ITileClient> footprintTiles()
	{
		yield return tileClient();

		for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			if (infos().HQ(getOriginalType()).mabFootprint[(int)eDirection])
			{
				ITileClient pTile = gameClient().mapClient().tileClientAdjacent(tileClient(), eDirection);
				if (pTile != null)
				{
					yield return pTile;
				}
			}
		}
	}

	/// <summary>
	/// Thousandths per turn the HQ draws from the resources under its footprint.
	/// </summary>
	public int resourceBonus(ResourceType eResource)
	{
		int iBonus = 0;
		foreach (ITileClient pTile in footprintTiles())
		{
			iBonus += resourceBonus(eResource, pTile, getOwner(), getOriginalType(), gameClient(), infos());
		}
		return iBonus;
	}
	public Vector3 getAverageWorldPosition()
	{
		Vector3 vSum = Vector3.zero;
		int iCount = 0;
		foreach (ITileClient pTile in footprintTiles())
		{
			vSum += pTile.getWorldPosition();
			iCount++;
		}
		return vSum / iCount;
	}
	/// <summary>
	/// Thousandths per turn the HQ's colonists use: the type's life support once per level, so an
	/// HQ at the third level (index 2) needs three times the base.
	/// </summary>
	public int lifeSupport(ResourceType eResource, HQLevelType eHQLevel)
	{
		return infos().HQ(getOriginalType()).maiLifeSupport[(int)eResource] * ((int)eHQLevel + 1);
	}
	public int lifeSupport(ResourceType eResource)
	{
		return lifeSupport(eResource, getLevel());
	}
	/// <summary>
	/// Whole units the upgrade from eLevel to the next level costs: the type's upgrade resources
	/// times the level reached, so leaving index 1 costs twice the base.
	/// </summary>
	public int getUpgradeResourceCost(ResourceType eResource, HQLevelType eLevel)
	{
		return infos().HQ(getOriginalType()).maiUpgradeResource[(int)eResource] * ((int)eLevel + 1);
	}
	/// <summary>
	/// Market cost of the next upgrade's resources the owner lacks.
	/// </summary>
	public int getUpgradeMoneyCost()
	{
		int iCost = 0;
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			iCost += ownerClient().getNeededResourceCost(eResource, getUpgradeResourceCost(eResource, getLevel()));
		}
		return iCost;
	}
	/// <summary>
	/// The HQ stands at the last HQ level.
	/// </summary>
	public bool isMaxUpgrade()
	{
		return (int)getLevel() >= (int)infos().HQLevelsNum() - 1;
	}
	/// <summary>
	/// Claims gained on reaching eLevel: the type's claims per upgrade, plus one for each level up
	/// to the owner's founding-order claim bonus level.
	/// </summary>
	public int getUpgradeClaims(HQLevelType eLevel)
	{
		int iClaims = infos().HQ(getOriginalType()).miClaimsPerUpgrade;
		HQLevelType eBonusLevel = ((PlayerClient)ownerClient()).getHQClaimBonus();
		if (eBonusLevel != HQLevelType.NONE && eLevel <= eBonusLevel)
		{
			iClaims++;
		}
		return iClaims;
	}
	public bool canUpgrade(bool bTestMoney)
	{
		if (isMaxUpgrade())
		{
			return false;
		}

		IPlayerClient pOwner = ownerClient();
		if (!pOwner.isAlive())
		{
			return false;
		}

		if (bTestMoney)
		{
			int iCost = getUpgradeMoneyCost();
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
	protected IPlayerClient ownerClient()
	{
		return gameClient().playerClient(getOwner());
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
