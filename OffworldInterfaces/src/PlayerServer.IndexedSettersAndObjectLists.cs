/*
 * Server-side mutators for one player's state: one-way flags, enum settings, per-index arrays for
 * resources, buildings, orders, shares, perks, options, patents and technology, the timed message
 * list, and the ID lists of tiles, HQs, constructions, buildings and units. Most setters read the
 * current value through the matching getter first and write the field and call makeDirty with the
 * matching PlayerDirtyType only when the value differs, so a repeated write marks nothing. Most
 * change methods are set(get + delta) and the clear methods loop the setter to zero. Create
 * methods take a new ID from the game server, register it in this player's list and the game
 * server, and only then call init; kill methods call kill on the object, remove it from both lists
 * and post a kill event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;

public partial class PlayerServer : PlayerClient, IPlayerClient, IPlayerServer
{
	// Adjacent Mining
	private void makeAdjacentMining()
	{
		// One-way flag: nothing here clears it, and a repeated call neither writes nor marks the
		// player dirty again.
		if (!isAdjacentMining())
		{
			mbAdjacentMining = true;
			makeDirty(PlayerDirtyType.mbAdjacentMining);
		}
	}

	// Teleportation
	private void makeTeleportation()
	{
		if (!isTeleportation())
		{
			mbTeleportation = true;
			makeDirty(PlayerDirtyType.mbTeleportation);
		}
	}

	// Geothermal discovered
	public void makeGeothermalDiscovered(ITileServer pTile)
	{
		// The message and the tile-discovered event are sent only on the first discovery; pTile is
		// dereferenced, so it must not be null.
		if (!this.isGeothermalDiscovered())
		{
			this.mbGeothermalDiscovered = true;

			this.addMessage(TextHelpers.TEXT("TEXT_PLAYER_DISCOVERED_GEOTHERMAL"), AudioTypeT.NONE, this.gameServer().getTurnCount(), pTile);
			// Resource and level are NONE because this event reports only the geothermal state of
			// the tile.
			this.gameServer().gameEventsServer().AddTileDiscoveredEvent(this.getPlayer(), ResourceType.NONE, ResourceLevelType.NONE, pTile.isGeothermal(), pTile.getID());            // Update view of tile.

			this.makeDirty(PlayerDirtyType.mbGeothermalDiscovered);			
		}
	}


	// Headquarters ...
	private void setHQ(HQType eNewValue)
	{
		if (this.getHQ() != eNewValue)
		{
			meHQ = eNewValue;

			// Runs after meHQ is assigned, so doGasResource sees the new HQ value.
			doGasResource();

			makeDirty(PlayerDirtyType.meHQ);
		}			
	}
	public void setHQHighest(HQLevelType eNewValue)
	{
		if (this.getHQHighest() != eNewValue)
		{
			meHQHighest = eNewValue;

			makeDirty(PlayerDirtyType.meHQHighest);
		}						
	}
	public void setHQClaimBonus(HQLevelType eNewValue)
	{
		if (this.getHQClaimBonus() != eNewValue)
		{
			meHQClaimBonus = eNewValue;

			makeDirty(PlayerDirtyType.meHQClaimBonus);
		}						
	}
	public void setBondRating(BondType eNewValue)
	{
		if (this.getBondRating() != eNewValue)
		{
			meBondRating = eNewValue;

			makeDirty(PlayerDirtyType.meBondRating);
		}						
	}

	// Resource ...
	public void setEnergyResource(ResourceType eNewValue)
	{
		if (this.getEnergyResource() != eNewValue)
		{
			meEnergyResource = eNewValue;

			makeDirty(PlayerDirtyType.meEnergyResource);
		}
	}
		
	public void setGasResource(ResourceType eNewValue)
	{
		if (this.getGasResource() != eNewValue)
		{
			meGasResource = eNewValue;

			makeDirty(PlayerDirtyType.meGasResource);
		}		
	}
		
	// Shares ...
	public void setBoughtByPlayer(PlayerType eNewValue)
	{
		if (this.getBoughtByPlayer() != eNewValue)
		{
			meBoughtByPlayer = eNewValue;

			makeDirty(PlayerDirtyType.meBoughtByPlayer);
		}		
	}

	// Resource Stockpile ...
	public void setResourceStockpile(ResourceType eIndex, int iNewValue)
	{
		// The comparison uses the getter with false, and the array write is indexed by the cast
		// enum, so eIndex must be a valid resource index.
		if (this.getResourceStockpile(eIndex, false) != iNewValue)
		{
			maiResourceStockpile[(int)eIndex] = iNewValue;

			makeDirty(PlayerDirtyType.maiResourceStockpile);
		}
	}
	/// <summary>
	/// A non-zero delta is applied to the stockpile. A tradeable resource in a team game can draw a
	/// shortfall from teammates when bShared is set.
	/// </summary>
	public void changeResourceStockpile(ResourceType eIndex, int iChange, bool bShared)
	{
		if (iChange != 0)
		{
			// Sharing applies only to a withdrawal larger than this player's own stockpile.
			// Example: own 3000 and iChange -5000 gives -5000 < -3000, so the sharing path runs.
			if (bShared && gameServer().isTeamGame() && infos().resource(eIndex).mbTrade && iChange < 0
				&& (iChange < -getResourceStockpile(eIndex, false)))
			{
				// Take the resources from the current player first
				if (getResourceStockpile(eIndex, false) > 0)
				{
					// Own stock is used up first. In the example iChange becomes -2000 and the
					// stockpile is set to 0. A zero or negative stockpile skips this step.
					iChange += getResourceStockpile(eIndex, false);
					setResourceStockpile(eIndex, 0);
				}

				// Take the resources from the team members that allow sharing
				var teamPlayers = from loopPlayer in gameServer().getPlayerServerAliveAll() where loopPlayer.getTeam() == this.getTeam() && loopPlayer.getPlayer() != this.getPlayer() && loopPlayer.isTeamShareResource(eIndex) select loopPlayer;

				foreach (var teamPlayer in teamPlayers)
				{
					// Each teammate gives at most what is still missing. Example: a teammate with
					// 1500 gives min(2000, 1500) = 1500, leaving -500. A next teammate with 4000
					// gives 500, leaving 0. Later teammates then give min(0, x) = 0 and are
					// untouched.
					int iShare = Math.Min(-iChange, teamPlayer.getResourceStockpile(eIndex, false));

					if (iShare > 0)
					{
						// bShared is false, so a teammate's withdrawal never reaches further
						// players.
						teamPlayer.changeResourceStockpile(eIndex, -iShare, false);
						iChange += iShare;
					}
				}
			}

			// Re-reads the stockpile, which the sharing step may have zeroed. Whatever the
			// teammates did not cover is applied here and can push the stockpile below zero.
			setResourceStockpile(eIndex, getResourceStockpile(eIndex, false) + iChange);
		}
	}
	public void changeWholeResourceStockpile(ResourceType eIndex, int iChange, bool bShared)
	{
		// Whole units are multiplied by 1000 to match the stockpile scale, e.g. 2 becomes 2000.
		// The patent grants below use the same scale.
		changeResourceStockpile(eIndex, iChange * 1000, bShared);
	}
	/// <summary>
	/// Additive only, with no setter; a zero delta neither writes nor marks dirty.
	/// </summary>
	private void changeResourceExtraCapacity(ResourceType eIndex, int iChange)
	{
		if (iChange != 0)
		{
			maiResourceExtraCapacity[(int)eIndex] += iChange;

			makeDirty(PlayerDirtyType.maiResourceExtraCapacity);
		}
	}
	private void setResourceRate(ResourceType eIndex, int iNewValue)
	{
		if (getResourceRate(eIndex) != iNewValue)
		{
			maiResourceRate[(int)eIndex] = iNewValue;

			makeDirty(PlayerDirtyType.maiResourceRate);
		}
	}
	public void changeResourceRate(ResourceType eIndex, int iChange)
	{
		setResourceRate(eIndex, getResourceRate(eIndex) + iChange);
	}
	private void clearResourceRate()
	{
		// Walks every resource index from 0 to resourcesNum() through the setter, so only entries
		// that were not already zero are written.
		for (ResourceType eLoop = 0; eLoop < infos().resourcesNum(); eLoop++)
		{
			setResourceRate(eLoop, 0);
		}
	}

	private void setResourceInput(ResourceType eIndex, int iNewValue)
	{
		if (getResourceInput(eIndex) != iNewValue)
		{
			maiResourceInput[(int)eIndex] = iNewValue;

			makeDirty(PlayerDirtyType.maiResourceInput);
		}
	}
	public void changeResourceInput(ResourceType eIndex, int iChange)
	{
		setResourceInput(eIndex, getResourceInput(eIndex) + iChange);
	}
	private void clearResourceInput()
	{
		for (ResourceType eLoop = 0; eLoop < infos().resourcesNum(); eLoop++)
		{
			setResourceInput(eLoop, 0);
		}
	}

	private void setResourceOutput(ResourceType eIndex, int iNewValue)
	{
		if (getResourceOutput(eIndex) != iNewValue)
		{
			maiResourceOutput[(int)eIndex] = iNewValue;

			makeDirty(PlayerDirtyType.maiResourceOutput);
		}
	}
	public void changeResourceOutput(ResourceType eIndex, int iChange)
	{
		setResourceOutput(eIndex, getResourceOutput(eIndex) + iChange);
	}
	private void clearResourceOutput()
	{
		for (ResourceType eLoop = 0; eLoop < infos().resourcesNum(); eLoop++)
		{
			setResourceOutput(eLoop, 0);
		}
	}

	private void setResourceTraded(ResourceType eIndex, int iNewValue)
	{
		if (getResourceTraded(eIndex) != iNewValue)
		{
			maiResourceTraded[(int)eIndex] = iNewValue;

			makeDirty(PlayerDirtyType.maiResourceTraded);
		}
	}
	public void changeResourceTraded(ResourceType eIndex, int iChange)
	{
		setResourceTraded(eIndex, getResourceTraded(eIndex) + iChange);
	}
	private void clearResourceTraded()
	{
		for (ResourceType eLoop = 0; eLoop < infos().resourcesNum(); eLoop++)
		{
			setResourceTraded(eLoop, 0);
		}
	}

	/// <summary>
	/// Accumulates deltas, so callers must add and later subtract the same amount to undo an
	/// effect. The technology code below relies on this.
	/// </summary>
	private void changeResourceProductionModifier(ResourceType eIndex, int iChange)
	{
		if (iChange != 0)
		{
			maiResourceProductionModifier[(int)eIndex] += iChange;

			makeDirty(PlayerDirtyType.maiResourceProductionModifier);
		}
	}

	// Black Market ...
	private void incrementBlackMarketCount(BlackMarketType eIndex)
	{
		// Unlike most mutators here, this always writes and marks dirty.
		maiBlackMarketCount[(int)eIndex] += 1;

		makeDirty(PlayerDirtyType.maiBlackMarketCount);
	}

	// Sabotage ...
	private void setSabotageCount(SabotageType eIndex, int iNewValue)
	{
		if (getSabotageCount(eIndex) != iNewValue)
		{
			maiSabotageCount[(int)eIndex] = iNewValue;

			makeDirty(PlayerDirtyType.maiSabotageCount);
		}
	}
	public void changeSabotageCount(SabotageType eIndex, int iChange)
	{
		setSabotageCount(eIndex, getSabotageCount(eIndex) + iChange);
	}

	// Construction Count ...
	public void changeRealConstructionCount(BuildingType eIndex, int iChange)
	{
		// One delta updates the per-type construction count and the order count. Special buildings
		// also update the special-building count, so all stay in step.
		if (iChange != 0)
		{
			maiRealConstructionCount[(int)eIndex] += iChange;

			changeRealBuildingOrderCount(eIndex, iChange);

			if (isSpecialBuilding(eIndex))
			{
				changeRealSpecialBuildingCount(iChange);
			}

			makeDirty(PlayerDirtyType.maiRealConstructionCount);
		}
	}

	// Building Count ...
	public void changeBuildingCount(BuildingType eIndex, int iChange)
	{
		if (iChange != 0)
		{
			maiBuildingCount[(int)eIndex] += iChange;

			makeDirty(PlayerDirtyType.maiBuildingCount);
		}
	}
	public void changeRealBuildingCount(BuildingType eIndex, int iChange)
	{
		if (iChange != 0)
		{
			// The same cascade as the construction count: order count, and the special count for
			// special buildings.
			maiRealBuildingCount[(int)eIndex] += iChange;

			changeRealBuildingOrderCount(eIndex, iChange);

			if (isSpecialBuilding(eIndex))
			{
				changeRealSpecialBuildingCount(iChange);
			}

			makeDirty(PlayerDirtyType.maiRealBuildingCount);
		}
	}

	// Building Class Level ...
	public void changeBuildingClassLevel(BuildingClassType eIndex, int iChange)
	{
		if (iChange != 0)
		{
			maiBuildingClassLevel[(int)eIndex] += iChange;

			makeDirty(PlayerDirtyType.maiBuildingClassLevel);
		}
	}

	// HQ ...
	private void changeHQUnlockCount(HQType eIndex, int iChange)
	{
		if (iChange != 0)
		{
			maiHQUnlockCount[(int)eIndex] += iChange;

			makeDirty(PlayerDirtyType.maiHQUnlockCount);
		}
	}

	// Order Capacity ...
	private void setOrderCapacity(OrderType eIndex, int iNewValue)
	{
		if (getOrderCapacity(eIndex) != iNewValue)
		{
			maiOrderCapacity[(int)eIndex] = iNewValue;

			makeDirty(PlayerDirtyType.maiOrderCapacity);
		}
	}
	public void changeOrderCapacity(OrderType eIndex, int iChange)
	{
		setOrderCapacity(eIndex, getOrderCapacity(eIndex) + iChange);
	}
	private void clearOrderCapacity()
	{
		// Covers the OrderType values from PATENT up to NUM_TYPES through the setter.
		for (OrderType eLoop = OrderType.PATENT; eLoop < OrderType.NUM_TYPES; eLoop++)
		{
			setOrderCapacity(eLoop, 0);
		}
	}

	// Order Rate Modifier ...
	private void changeOrderRateModifier(OrderType eIndex, int iChange)
	{
		if (iChange != 0)
		{
			maiOrderRateModifier[(int)eIndex] += iChange;

			makeDirty(PlayerDirtyType.maiOrderRateModifier);
		}
	}

	// Shares Owned ...
	private void setSharesOwned(PlayerType eIndex, int iNewValue)
	{
		if (getSharesOwned(eIndex) != iNewValue)
		{
			maiSharesOwned[(int)eIndex] = iNewValue;
			makeDirty(PlayerDirtyType.maiSharesOwned);
		}
	}

	private void changeSharesOwned(PlayerType eIndex, int iChange)
	{
		setSharesOwned(eIndex, getSharesOwned(eIndex) + iChange);
	}


	// Stock Delay ...
	private void increaseStockDelayTo(PlayerType eIndex, int iNewValue)
	{
		// Only raises the delay: with a current 5, a request of 3 changes nothing and a request of
		// 8 stores 8.
		if (getStockDelay(eIndex) < iNewValue)
		{
			maiStockDelay[(int)eIndex] = iNewValue;
			makeDirty(PlayerDirtyType.maiStockDelay);
		}
	}

	// Perk Count ...
	public void changePerkCount(PerkType eIndex, int iChange)
	{
		if (iChange != 0)
		{
			maiPerkCount[(int)eIndex] += iChange;

			makeDirty(PlayerDirtyType.maiPerkCount);
		}
	}

	// Player Options ...
	public void setPlayerOption(PlayerOptionType eIndex, bool bNewValue)
	{
		if (isPlayerOption(eIndex) != bNewValue)
		{
			mabPlayerOptions[(int)eIndex] = bNewValue;

			makeDirty(PlayerDirtyType.mabPlayerOptions);
		}
	}

	// Auto Supply Buildings Input
	private void setAutoSupplyBuildingsInput(BuildingType eIndex, bool bNewValue)
	{
		if (isAutoSupplyBuildingsInput(eIndex) != bNewValue)
		{
			mabAutoSupplyBuildingInput[(int)eIndex] = bNewValue;

			makeDirty(PlayerDirtyType.mabAutoSupplyBuildingInput);
		}
	}
	/// <summary>
	/// Flips the flag through the setter, which always marks dirty because the new value always
	/// differs.
	/// </summary>
	public void toggleAutoSupplyBuildingInput(BuildingType eIndex)
	{
		setAutoSupplyBuildingsInput(eIndex, !isAutoSupplyBuildingsInput(eIndex));
	}

	// Patents ...
	public void setPatentStarted(PatentType eIndex, bool bNewValue)
	{
		if (isPatentStarted(eIndex) != bNewValue)
		{
			mabPatentStarted[(int)eIndex] = bNewValue;

			makeDirty(PlayerDirtyType.mabPatentStarted);
		}
	}
	/// <summary>
	/// One-time acquisition: every effect below runs only when the patent is not yet held, so
	/// calling again cannot apply modifiers twice.
	/// </summary>
	public void makePatentAcquired(PatentType eIndex, bool bAnnounce)
	{
		if (!isPatentAcquired(eIndex))
		{
			mabPatentAcquired[(int)eIndex] = true;

			// The game server records this player as the holder of the patent.
			gameServer().setPatentPlayer(eIndex, getPlayer());

			// The modifier changes are additive deltas taken from the patent's info entry.
			changeDebtCut(infos().patent(eIndex).miDebtCut);
			changeEntertainmentModifier(infos().patent(eIndex).miEntertainmentModifier);
			changePowerConsumptionModifier(infos().patent(eIndex).miPowerConsumptionModifier);
			changeConnectedHQPowerProductionModifier(infos().patent(eIndex).miConnectedHQPowerProductionModifier);
			changeAdjacentHQSabotageModifier(infos().patent(eIndex).miAdjacentHQSabotageModifier);

			// One off ones
			if (infos().patent(eIndex).mbRecycleScrap)
			{
				// The one-off abilities use the make methods, which are no-ops if already granted.
				makeRecycleScrap();
			}
			if (infos().patent(eIndex).mbAdjacentMining)
			{
				makeAdjacentMining();
			}
			if (infos().patent(eIndex).mbTeleportation)
			{
				makeTeleportation();
			}

			ResourceType eFreeResource = infos().patent(eIndex).meBuildingFreeResource;
			if (eFreeResource != ResourceType.NONE)
			{
				makeBuildingFreeResource(eFreeResource);
			}

			for (ResourceType eLoop = 0; eLoop < infos().resourcesNum(); eLoop++)
			{
				// Capacity and stockpile grants are given in whole units and scaled by 1000. The
				// stockpile change passes bShared false, so it never draws on teammates.
				changeResourceExtraCapacity(eLoop, infos().patent(eIndex).maiResourceCapacity[(int)eLoop] * 1000);
				changeResourceStockpile(eLoop, infos().patent(eIndex).maiResourceStockpile[(int)eLoop] * 1000, false);

				if (infos().patent(eIndex).mabAlternateGasResource[(int)eLoop])
				{
					makeAlternateGasResource(eLoop);
				}

				if (infos().patent(eIndex).mabAlternatePowerResource[(int)eLoop])
				{
					makeAlternatePowerResource(eLoop);
				}
			}

			if (bAnnounce)
			{
				// The announcement goes through the game server's addMessage rather than this
				// player's list, and it also records a PATENT stat for this player.
				string szMessage = TextHelpers.TEXT("TEXT_PLAYER_PATENT_ACQUIRED", new ITextVariable[] { getNameText(), infos().patent(eIndex).meName.ToText() });
				gameServer().addMessage(szMessage, AudioTypeT.NONE, gameServer().getTurnCount(), null);
				gameServer().statsServer().changeStat(StatsType.PATENT, 0, this.getPlayer(), (int)eIndex, 1);
			}
				
			// Marked dirty once at the end of the acquisition.
			makeDirty(PlayerDirtyType.mabPatentAcquired);
		}
	}

	// Building Free Resources ...
	private void makeBuildingFreeResource(ResourceType eIndex)
	{
		if (!isBuildingFreeResource(eIndex))
		{
			mabBuildingFreeResource[(int)eIndex] = true;

			makeDirty(PlayerDirtyType.mabBuildingFreeResource);
		}		
	}

	// Alternate Gas Resources ...
	private void makeAlternateGasResource(ResourceType eIndex)
	{
		if (!isAlternateGasResource(eIndex))
		{
			mabAlternateGasResource[(int)eIndex] = true;

			makeDirty(PlayerDirtyType.mabAlternateGasResource);
		}		
	}

	// Alternate Power Resources ...
	private void makeAlternatePowerResource(ResourceType eIndex)
	{
		if (!isAlternatePowerResource(eIndex))
		{
			mabAlternatePowerResource[(int)eIndex] = true;

			makeDirty(PlayerDirtyType.mabAlternatePowerResource);
		}		
	}

	// Resource Holding
	public void toggleHoldResource(ResourceType eIndex)
	{
		// Always marks dirty, even though the value always flips.
		mabHoldResource[(int)eIndex] = !isHoldResource(eIndex);
		makeDirty(PlayerDirtyType.mabHoldResource);
	}

	// Team Shared ...
	private void setTeamShareResource(ResourceType eIndex, bool bNewValue)
	{
		if (isTeamShareResource(eIndex) != bNewValue)
		{
			// Inside the inequality guard, negating the current value yields bNewValue.
			mabTeamShareResource[(int)eIndex] = !isTeamShareResource(eIndex);
			makeDirty(PlayerDirtyType.mabTeamShareResource);
		}
	}
	public void toggleTeamShareResource(ResourceType eIndex)
	{
		setTeamShareResource(eIndex, !isTeamShareResource(eIndex));
	}
	/// <summary>
	/// Despite the name, this sets every entry to bNewValue rather than flipping each one. It
	/// always marks dirty.
	/// </summary>
	public void toggleTeamShareAllResources(bool bNewValue)
	{
		// The loop bound is the array's own length, not resourcesNum().
		for (int i = 0; i < mabTeamShareResource.Count(); i++)
		{
			mabTeamShareResource[i] = bNewValue;
		}

		makeDirty(PlayerDirtyType.mabTeamShareResource);
	}

	// Resource Discovered ...
	public void makeResourceDiscovered(ResourceType eIndex, ITileServer pTile)
	{
		// Only unowned tiles count. The stored level per resource rises only when this tile's
		// level is higher than the best seen so far, so lower or equal finds produce no event or
		// message.
		if (pTile.getOwner() == PlayerType.NONE && pTile.getResourceLevel(eIndex, false) > maeResourceLevelDiscovered[(int)eIndex])
		{
			// Set player discovered level and send a message
			maeResourceLevelDiscovered[(int)eIndex] = pTile.getResourceLevel(eIndex, false);

			gameServer().gameEventsServer().AddTileDiscoveredEvent(this.getPlayer(), eIndex, pTile.getResourceLevel(eIndex, false), pTile.isGeothermal(), pTile.getID());											// Update view of tile.
			// The message names the level just stored, which is the tile's level.
			addMessage(TextHelpers.TEXT("TEXT_PLAYER_RESOURCE_DISCOVERED", new ITextVariable[] { infos().resourceLevel(maeResourceLevelDiscovered[(int)eIndex]).meName.ToText(), infos().resource(eIndex).meName.ToText() }), AudioTypeT.NONE, gameServer().getTurnCount(), pTile);

			makeDirty(PlayerDirtyType.maeResourceLevelDiscovered);
		}
	}

	// Technology ...
	public void setTechnologyLevelResearching(TechnologyType eIndex, TechnologyLevelType eNewValue)
	{
		if (getTechnologyLevelResearching(eIndex) != eNewValue)
		{
			maeTechnologyLevelResearching[(int)eIndex] = eNewValue;

			makeDirty(PlayerDirtyType.maeTechnologyLevelResearching);
		}
	}
	/// <summary>
	/// Each resource flagged in the technology's mabResouceProduction has its production modifier
	/// moved from the old level's value to the new one.
	/// </summary>
	public void incrementTechnologyLevelDiscovered(TechnologyType eIndex, bool bAnnounce)
	{
		// The modifier of the level held before the increment is subtracted first. Example: old
		// level 10 and new level 25 give -10 then +25, a net +15 for each flagged resource.
		int iModifier = infos().technologyLevel(getTechnologyLevelDiscovered(eIndex)).miModifier;

		for (ResourceType eLoop = 0; eLoop < infos().resourcesNum(); eLoop++)
		{
			if (infos().technology(eIndex).mabResouceProduction[(int)eLoop])
			{
				changeResourceProductionModifier(eLoop, -iModifier);
			}
		}

		// The level enum is incremented in place. The lookups after this line use the new level.
		maeTechnologyLevelDiscovered[(int)eIndex]++;

		iModifier = infos().technologyLevel(getTechnologyLevelDiscovered(eIndex)).miModifier;

		for (ResourceType eLoop = 0; eLoop < infos().resourcesNum(); eLoop++)
		{
			if (infos().technology(eIndex).mabResouceProduction[(int)eLoop])
			{
				changeResourceProductionModifier(eLoop, iModifier);
			}
		}

		if (bAnnounce)
		{
			addMessage(TextHelpers.TEXT("TEXT_PLAYER_TECHNOLOGY_DISCOVERED", new ITextVariable[] { infos().technologyLevel(getTechnologyLevelDiscovered(eIndex)).meName.ToText(), infos().technology(eIndex).meName.ToText() }), AudioTypeT.NONE, gameServer().getTurnCount(), null);
		}

		makeDirty(PlayerDirtyType.maeTechnologyLevelDiscovered);
	}

	// Message List ...
	public void addMessage(string zText, AudioTypeT eAudio, int iStartTurn, ITileServer pTile = null)
	{
		// Each message gets a fresh ID and an update count of 20. A null tile is stored as ID -1.
		mMessageList.AddLast(new MessageInfo(zText, eAudio, nextMessageID(), iStartTurn, 20, (pTile != null) ? pTile.getID() : -1));

		// A null or empty text is still queued in the list, but it raises no message event.
		if (zText != null && zText != string.Empty)
		{
			this.gameServer().gameEventsServer().AddMessageEvent(this.mePlayer, (pTile != null) ? pTile.getID() : -1, iStartTurn, zText);
		}

		makeDirty(PlayerDirtyType.mMessageList);
	}

	/// <summary>
	/// Called once per update. A message whose start turn has arrived has its count decreased by
	/// one on each call. It is removed on the call after the count reaches 0, so a count of 20
	/// lasts 21 calls. Messages with a later start turn are left as they are.
	/// </summary>
	public void doMessageList()
	{
		LinkedListNode<MessageInfo> currentMessageNode = mMessageList.First;

		while (currentMessageNode != null)
		{
			// Keep a reference of the current node to remove it
			LinkedListNode<MessageInfo> removeNode = null;

			// Only update the node if it is ready to be displayed
			if (currentMessageNode.Value.miStartTurn <= gameServer().getTurnCount())
			{
				if (currentMessageNode.Value.miUpdateCount > 0)
				{
					currentMessageNode.Value.miUpdateCount -= 1;
				}
				else
				{
					removeNode = currentMessageNode;
				}
			}

            // Move to the next node prior to removing the current one
            currentMessageNode = currentMessageNode.Next;

            // The cursor was advanced before this removal, so removing the node does not end the
            // walk.
            if (removeNode != null)
			{
				mMessageList.Remove(removeNode);
				makeDirty(PlayerDirtyType.mMessageList);
			}
		}	
	}

	public void addTile(ITileServer newValue)
	{
		// Only the tile ID is stored, not the tile object.
		maTiles.Add(newValue.getID());
		makeDirty(PlayerDirtyType.mTileSet);
	}
	public void removeTile(ITileServer oldValue)
	{
		maTiles.Remove(oldValue.getID());
		makeDirty(PlayerDirtyType.mTileSet);
	}

	/// <summary>
	/// The HQ is created, given the next HQ ID and registered with this player and the game server
	/// before init runs.
	/// </summary>
	private IHQServer createHQ(ITileServer pTile)
	{
		IHQServer pHQ = new HQServer();

		int iID = gameServer().nextHQID();
		
		addHQ(iID);
		gameServer().addHQ(iID, pHQ);

		pHQ.init(gameServer(), iID, getPlayer(), pTile);

		return pHQ;
	}

	public void addHQ(int iID)
	{
		maHQs.Add(iID);
		makeDirty(PlayerDirtyType.mHQSet);
	}
	public void removeHQ(IHQServer pHQ)
	{
		maHQs.Remove(pHQ.getID());
		makeDirty(PlayerDirtyType.mHQSet);
	}

	public IConstructionServer createConstruction(BuildingType eBuilding, ITileServer pTile, bool bNew)
	{
		IConstructionServer pConstruction = new ConstructionServer();

		int iID = gameServer().nextConstructionID();

		addConstruction(iID);
		gameServer().addConstruction(iID, pConstruction);

		pConstruction.init(gameServer(), iID, getPlayer(), eBuilding, pTile, bNew);

		return pConstruction;
	}
	/// <summary>
	/// The order is kill with the refund flag, removal from this player and the game server, then
	/// the kill event, which carries the ID.
	/// </summary>
	public void killConstruction(IConstructionServer pConstruction, bool bRefund)
	{
		pConstruction.kill(bRefund);
		removeConstruction(pConstruction);
		gameServer().removeConstruction(pConstruction);
		gameServer().gameEventsServer().addKillConstructionEvent(pConstruction.getID());
	}
	public void addConstruction(int iID)
	{
		maConstructions.Add(iID);
		makeDirty(PlayerDirtyType.mConstructionSet);
	}
	public void removeConstruction(IConstructionServer pConstruction)
	{
		maConstructions.Remove(pConstruction.getID());
		makeDirty(PlayerDirtyType.mConstructionSet);
	}

	/// <summary>
	/// The stat is counted only when bConstructed is true, so buildings created without it add no
	/// BUILDING stat.
	/// </summary>
	public IBuildingServer createBuilding(BuildingType eBuilding, ITileServer pTile, bool bConstructed)
	{
		IBuildingServer pBuilding = new BuildingServer();

		int iID = gameServer().nextBuildingID();

		addBuilding(iID);
		gameServer().addBuilding(iID, pBuilding);

		pBuilding.init(gameServer(), iID, getPlayer(), eBuilding, pTile);

		if (bConstructed)
		{
			gameServer().statsServer().changeStat(StatsType.BUILDING, 0, this.getPlayer(), (int)eBuilding, 1);
		}

		return pBuilding;
	}
	public void killBuilding(IBuildingServer pBuilding)
	{
		pBuilding.kill();
		removeBuilding(pBuilding);
		gameServer().removeBuilding(pBuilding);
		gameServer().gameEventsServer().addKillBuildingEvent(pBuilding.getID());

		// Runs after the building leaves both lists, and only for building types with connections,
		// so the recomputed connections exclude it.
		if (infos().building(pBuilding.getType()).mbConnections)
		{
			updateConnectedBuildings();
		}
	}
	public void addBuilding(int iID)
	{
		maBuildings.Add(iID);
		makeDirty(PlayerDirtyType.mBuildingSet);
	}
	public void removeBuilding(IBuildingServer pBuilding)
	{
		maBuildings.Remove(pBuilding.getID());
		makeDirty(PlayerDirtyType.mBuildingSet);
	}

	/// <summary>
	/// Same registration order as the other create methods. A new-unit event is also posted with
	/// the tile ID, so pTile must not be null.
	/// </summary>
	public IUnitServer createUnit(UnitType eUnit, BuildingType eConstructionType, ITileServer pTile)
	{
		IUnitServer pUnit = new UnitServer();

		int iID = gameServer().nextUnitID();

		addUnit(iID);
		gameServer().addUnit(iID, pUnit);

		pUnit.init(gameServer(), iID, getPlayer(), eUnit, eConstructionType, pTile);
		gameServer().gameEventsServer().addNewUnitEvent(iID, pTile.getID());

		return pUnit;
	}
	/// <summary>
	/// The kill event carries the unit's ID.
	/// </summary>
	public void killUnit(IUnitServer pUnit)
	{
		pUnit.kill();
		removeUnit(pUnit);
		gameServer().removeUnit(pUnit);
		gameServer().gameEventsServer().addKillUnitEvent(pUnit.getID());
	}
	/// <summary>
	/// The add and remove methods for units are private, unlike those for buildings and
	/// constructions. Units join this list only through createUnit.
	/// </summary>
	private void addUnit(int iID)
	{
		maUnits.Add(iID);
		makeDirty(PlayerDirtyType.mUnitSet);
	}
	private void removeUnit(IUnitServer pUnit)
	{
		maUnits.Remove(pUnit.getID());
		makeDirty(PlayerDirtyType.mUnitSet);
	}
}
