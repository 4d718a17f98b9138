using System;
using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Server side of a headquarters. Each HQ level counts once toward its owner's and the game's HQ
/// levels (a new HQ at the first level counts 1).
/// </summary>
public class HQServer : HQClient, IHQServer
{
	public HQServer() { }
	public HQServer(IGameClient pGame) : base(pGame) { }

	protected IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	/// <summary>
	/// The HQ takes the owner's HQ type (PlayerServer.found sets it first), claims its centre and
	/// footprint tiles and, for the owner's first HQ, shows the founder the whole map and founds
	/// the company (PlayerServer.makeHQFounded).
	/// </summary>
	public void init(IGameServer pGame, int iID, PlayerType eOwner, ITileServer pTile)
	{
		mGame = pGame;

		miID = iID;
		miTileID = pTile.getID();
		meOwner = eOwner;
		meFoundingOwner = eOwner;

		PlayerServer pOwner = (PlayerServer)ownerServer();
		meOriginalType = pOwner.getHQ();
		meLevel = HQLevelType.BASIC;
		maiResourceConsumed = Enumerable.Repeat(0, (int)infos().resourcesNum()).ToList();

		makeAllDirty();

		foreach (ITileServer pLoopTile in pOwner.getHQTileFootprint(pTile, getOriginalType()))
		{
			pLoopTile.setOwner(eOwner, true);
			((TileServer)pLoopTile).setHQID(iID);
		}

		// Scanning ends with the founding: the founder now sees the whole map.
		if (!pOwner.isHQFounded())
		{
			foreach (ITileServer pLoopTile in gameServer().tileServerAll())
			{
				pLoopTile.setVisibility(eOwner, VisibilityType.VISIBLE, false);
			}
		}

		pOwner.changeHQLevels(1);
		gameServer().changeHQLevels(1);
		if (getLevel() > pOwner.getHQHighest())
		{
			pOwner.setHQHighest(getLevel());
		}
		gameServer().changeEntertainmentDemand(infos().HQ(getOriginalType()).miEntertainmentDemand);

		pOwner.makeHQFounded(pTile);
	}

	/// <summary>
	/// One turn (PlayerServer.doTurn): the footprint's resource bonus goes to the owner and the
	/// colonists' life support is taken from the owner's (team-shared) stockpile. The consumed
	/// amount keeps its part below one unit from turn to turn, so getResourceConsumed shows a
	/// whole unit on the turns where consumption crosses one.
	/// </summary>
	public void doTurn()
	{
		PlayerServer pOwner = (PlayerServer)ownerServer();

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			int iBonus = resourceBonus(eResource);
			int iLifeSupport = lifeSupport(eResource);

			if (iBonus != 0)
			{
				pOwner.changeResourceStockpile(eResource, iBonus, false);
			}
			if (iLifeSupport != 0)
			{
				pOwner.changeResourceStockpile(eResource, -iLifeSupport, true);
				gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.LIFE_SUPPORT_CONSUMED, getOwner(), (int)eResource, iLifeSupport);
			}
			pOwner.changeResourceRate(eResource, iBonus - iLifeSupport);

			setResourceConsumed(eResource, getResourceConsumed(eResource) % 1000 - iLifeSupport);
		}
	}

	/// <summary>
	/// Life support counts as negative AI life support (consumption); bonus minus life support goes
	/// into the owner's rate averages.
	/// </summary>
	public void AI_update()
	{
		PlayerServer pOwner = (PlayerServer)ownerServer();

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			int iLifeSupport = lifeSupport(eResource);
			if (iLifeSupport != 0)
			{
				pOwner.AI_changeResourceLifeSupport(eResource, -iLifeSupport);
			}

			int iRate = resourceBonus(eResource) - iLifeSupport;
			if (iRate != 0)
			{
				pOwner.AI_changeResourceRateAverage(eResource, iRate);
			}
		}
	}

	/// <summary>
	/// Pays the upgrade resources (buying any shortfall), raises the level by one and gives the
	/// owner the new level's claims.
	/// </summary>
	public void upgrade()
	{
		if (!canUpgrade(true))
		{
			return;
		}

		PlayerServer pOwner = (PlayerServer)ownerServer();

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			int iCost = getUpgradeResourceCost(eResource, getLevel());
			if (iCost > 0)
			{
				gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.UPGRADE_CONSUMED, getOwner(), (int)eResource, iCost);
				pOwner.spend(eResource, iCost);
			}
		}

		changeLevel(1);

		pOwner.changeClaims(getUpgradeClaims(getLevel()));

		gameServer().gameEventsServer().addHQUpgrade(getID(), getLevel());
	}

	/// <summary>
	/// Moves the HQ with all its levels to a new owner (a takeover).
	/// </summary>
	public void setOwner(PlayerType eNewValue)
	{
		if (getOwner() == eNewValue)
		{
			return;
		}

		PlayerServer pOldOwner = (PlayerServer)ownerServer();
		pOldOwner.removeHQ(this);
		pOldOwner.changeHQLevels(-((int)getLevel() + 1));

		meOwner = eNewValue;
		makeDirty(HQDirtyType.meOwner);

		PlayerServer pNewOwner = (PlayerServer)ownerServer();
		pNewOwner.addHQ(getID());
		pNewOwner.changeHQLevels((int)getLevel() + 1);
		if (getLevel() > pNewOwner.getHQHighest())
		{
			pNewOwner.setHQHighest(getLevel());
		}
	}
	public void changeLevel(int iChange)
	{
		if (iChange == 0)
		{
			return;
		}

		meLevel += iChange;
		makeDirty(HQDirtyType.meLevel);

		PlayerServer pOwner = (PlayerServer)ownerServer();
		pOwner.changeHQLevels(iChange);
		gameServer().changeHQLevels(iChange);
		if (getLevel() > pOwner.getHQHighest())
		{
			pOwner.setHQHighest(getLevel());
		}
		gameServer().changeEntertainmentDemand(infos().HQ(getOriginalType()).miEntertainmentDemand * iChange);
	}
	public ITileServer tileServer()
	{
		return gameServer().tileServer(getTileID());
	}
	public IPlayerServer ownerServer()
	{
		return gameServer().playerServer(getOwner());
	}

	private void setResourceConsumed(ResourceType eIndex, int iNewValue)
	{
		if (getResourceConsumed(eIndex) != iNewValue)
		{
			maiResourceConsumed[(int)eIndex] = iNewValue;
			makeDirty(HQDirtyType.maiResourceConsumed);
		}
	}
}
