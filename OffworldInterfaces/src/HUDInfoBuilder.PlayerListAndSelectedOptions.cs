/*
 * Turns game state into the plain data objects the HUD shows: resource requirement rows, a market
 * trade preview, the player list grouped by team, and the option buttons for the selected tile.
 * State is read through mGame, mInfo, APP and mListener, and each click target is encoded as an
 * action string by GuiUtils.buildActionInfo. buildTeamList calls buildPlayerListInfo once per live
 * player, and that call pulls in getPerks, guiUpdatePlayerStockList,
 * setupStockBuySellBuyoutButtons and getBoughtOutPlayers. guiUpdateSelectedOptionList picks one of
 * the building, HQ, construction or tile option builders. Several methods read the Shift and
 * Control keys directly, so their output depends on which keys are held at the moment of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

public partial class HUDInfoBuilder : TextHelpers {
	/// <summary>
	/// Builds one row per resource with a positive need; aResources is indexed by ResourceType and
	/// needs at least resourcesNum entries. The two ref strings are only ever overwritten, never
	/// reset, so the caller must initialise them. When several resources are short, the last one
	/// checked supplies blockingText.
	/// </summary>
	private List<UIRequirementInfo> buildResourceRequirements(List<int> aResources, ref string totalCostCanAfford, ref string blockingText)
	{
		var player = mGame.playerClient(APP.getActivePlayer());
		var requirements = new List<UIRequirementInfo>();

		for (ResourceType i = 0; i < mInfo.resourcesNum(); i++)
		{
			var resourceNeeded = aResources[(int)i];
			// Zero or negative needs produce no row.
			if (resourceNeeded <= 0) continue;

			string icon = null;
			string resourceStatus = null;
			string moneyCost = null;
			int totalAvailable = 0;

			// With auto-buy off, the player must already hold the resource. totalAvailable is
			// capped at the need, so a need of 5 with 12 in stock shows 5/5 and a check. With 3 in
			// stock it shows 3/5 and marks both the row and the overall cost "notAfford".
			if (mInfo.rulesSet(mGame.getRulesSet()).mbNoAutoBuy)
			{
				totalAvailable = Math.Min(resourceNeeded, player.getWholeResourceStockpile(i, true));

				if (totalAvailable >= resourceNeeded) icon = "checked";//checkmark
				else
				{
					resourceStatus = "notAfford";
					totalCostCanAfford = "notAfford";
					blockingText = TEXT("TEXT_HUDINFO_NOT_ENOUGH_RESOURCE", mInfo.resource(i).meName.ToText());
				}
			}
			else
			{
				// With auto-buy on, a positive cost means the shortfall will be bought. The row
				// then shows the money cost and the uncapped stockpile, and it takes whatever
				// totalCostCanAfford holds at this point in the loop. A zero cost counts as fully
				// covered and shows need/need with a check.
				var cost = player.getNeededResourceCost(i, resourceNeeded);
				if (cost > 0)
				{
					moneyCost = Utils.makeMoney(cost, false);
					totalAvailable = player.getWholeResourceStockpile(i, true);
					resourceStatus = totalCostCanAfford;
				}
				else
				{
					totalAvailable = resourceNeeded;
					icon = "checked";
				}
			}

			var resourceRate = player.getResourceRate(i);
			var rateString = Utils.getRateString(resourceRate);
			// A zero rate gets a null status, so no positive or negative styling is applied.
			var resourceRateStatus = resourceRate == 0 ? null : (resourceRate > 0 ? "positive" : "negative");

			requirements.Add(new UIRequirementInfo
			{
				icon = icon,
				resource = GuiUtils.resourceIconAndText(i, GuiUtils.IconSize.SMALL),
				resourceCost = TEXT("TEXT_HUDINFO_RESOURCE_RATE", Utils.addCommas(totalAvailable).ToText(), Utils.addCommas(resourceNeeded).ToText()),
				resourceStatus = resourceStatus,
				moneyCost = moneyCost,
				resourceRate = rateString,
				resourceRateStatus = resourceRateStatus
			});
		}
		return requirements;
	}

	/// <summary>
	/// All four strings stay null unless the highlighted item is a trade. For a trade, data1 is the
	/// resource and a data2 above zero means buy, otherwise sell. Trade size is 10 by default, 100
	/// with Shift and 1 with Control; Shift wins if both are held.
	/// </summary>
	private UIResourceTradeInfo guiGetResourceTradeInfo()
	{
		string tradeTotal = null;
		string tradeTotalStatus = null;
		string tradeHelpText = null;
		string tradeSizeHelpText = null;

		if (mListener.getHighlightItemType() == ItemType.TRADE)
		{
			var player = mGame.playerClient(APP.getActivePlayer());
			var resourceTrade = (ResourceType)mListener.getHighlightItemData1();
			int tradeSize = 10;

			var hasBigStepModifier = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
			var hasLittleStepModifier = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);

			if (hasBigStepModifier) tradeSize = 100;
			else if (hasLittleStepModifier) tradeSize = 1;

			if (mListener.getHighlightItemData2() > 0)
			{
				// The buy cost is negated so it reads as money leaving the player. The help text
				// always uses 10, whatever modifier is held.
				tradeTotal = Utils.makeMoney(-mGame.marketClient().calculateBuyCost(resourceTrade, tradeSize), false);
				tradeHelpText = mListener.getHelpText().BuildHelpTrade(resourceTrade, true, 10);
			}
			else
			{
				// Sell revenue is capped at the stockpile, so holding 4 units with the default
				// size of 10 previews revenue for 4 units.
				tradeTotal = "+" + Utils.makeMoney(mGame.marketClient().calculateSellRevenue(resourceTrade, Math.Min(tradeSize, player.getWholeResourceStockpile(resourceTrade, true)), 1), false);
				tradeHelpText = mListener.getHelpText().BuildHelpTrade(resourceTrade, false, 10);
				tradeTotalStatus = "green";
			}

			// The guide names the left Shift and left Control keys with 100 and 1, matching the
			// sizes chosen above.
			tradeSizeHelpText = TEXT(
				"TEXT_HUDINFO_TRADE_SIZE_GUIDE",
				KeycodeDictionary.GetKeyCodeString(KeyCode.LeftShift).ToText(),
				100.ToText(),
				KeycodeDictionary.GetKeyCodeString(KeyCode.LeftControl).ToText(),
				1.ToText()
			);
		}

		return new UIResourceTradeInfo(tradeTotal, tradeTotalStatus, tradeHelpText, tradeSizeHelpText);
	}

	/// <summary>
	/// Returns one owner id per share of ePlayer's stock, with -1 for each share still available.
	/// Under SEVEN_DAYS the list is just ePlayer repeated once per colony share owned.
	/// </summary>
	private List<int> guiUpdatePlayerStockList(PlayerType ePlayer)
	{
		if (mGame.isGameOption(GameOptionType.SEVEN_DAYS))
		{
			var listColonyOrder = new List<int>();
			for (var i = 0; i < mGame.playerClient(ePlayer).getColonySharesOwned(); i++)
			{
				listColonyOrder.Add((int)ePlayer);
			}
			return listColonyOrder;
		}

		var list = new List<int>();
		var activePlayer = APP.getActivePlayer();
		var player = mGame.playerClient(ePlayer);

		// Order is ePlayer first, then the other players by index, then the active player last.
		// Example: four players, ePlayer 1 and active player 0 give the order 1, 2, 3, 0.
		var listPlayerOrder = new List<PlayerType>();
		listPlayerOrder.Add(ePlayer);

		//Include shares of other players that are not the player or the activePlayer
		for (PlayerType i = 0; i < mGame.getNumPlayers(); i++)
		{
			// ePlayer is skipped because it is already first; the active player is skipped here so
			// it can be appended at the end.
			if (i == ePlayer || i == activePlayer) continue;
			listPlayerOrder.Add(i);
		}

		// Include others players shares and lastly your own shares.
		if (activePlayer != ePlayer) listPlayerOrder.Add(activePlayer);

		foreach (var playerOrder in listPlayerOrder)
		{
			var countShares = mGame.playerClient(playerOrder).getSharesOwned(ePlayer);
			for (var i = 0; i < countShares; i++)
			{
				list.Add((int)playerOrder);
			}
		}

		// Available shares
		for (var i = 0; i < player.getSharesAvailable(); i++)
		{
			// Unowned shares come after all owned ones. Example: player 2 holds 2 shares and 3 are
			// available, so the tail reads 2, 2, -1, -1, -1.
			list.Add(-1);
		}

		return list;
	}

	/// <summary>
	/// Lists each perk the player has with mbShowGame set; the count text appears only above 1.
	/// Perks that are held but not shown are folded into one trailing "+" entry whose perk index is
	/// -1.
	/// </summary>
	private List<UIPlayerPerksInfo> getPerks(IPlayerClient player)
	{
		List<UIPlayerPerksInfo> perks = new List<UIPlayerPerksInfo>();
		var additional = false;
		for (PerkType perk = 0; perk < mInfo.perksNum(); perk++)
		{
			var count = player.getPerkCount(perk);
			if (count > 0)
			{
				if (mInfo.perk(perk).mbShowGame)
				{
					var info = mInfo.perk(perk);
					InfoBuilding building = null;
					// A free building, if the perk has one, supplies the image; otherwise the
					// image stays null.
					if (info.meFreeBuilding != BuildingType.NONE)
					{
						building = mInfo.building(info.meFreeBuilding);
					}
					perks.Add(new UIPlayerPerksInfo
					{
						icon = info.mzIcon,
						image = building?.mzImageAsset,
						count = count > 1 ? count.ToString() : null,
						action = GuiUtils.buildActionInfo(ItemType.PERK, (int)perk, (int)player.getPlayer())
					});
				}
				else
				{
					additional = true;
				}
			}
		}
		if (additional)
		{
			perks.Add(new UIPlayerPerksInfo
			{
				icon = string.Empty,
				image = null,
				count = "+",
				action = GuiUtils.buildActionInfo(ItemType.PERK, -1, (int)player.getPlayer())
			});
		}
		return perks;
	}

	/// <summary>
	/// Lists HQs in the player's HQ list that another player founded, naming each after its
	/// founder.
	/// </summary>
	private List<UIPlayerBoughtOutInfo> getBoughtOutPlayers(IPlayerClient player)
	{
		var boughtout = new List<UIPlayerBoughtOutInfo>();

		var hqList = player.getHQList();

		foreach (var hqID in hqList)
		{
			var hq = mGame.hqClient(hqID);

			//Skip the HQ the player founded
			if (hq.getFoundingOwner() == player.getPlayer()) continue;

			var player2 = hq.getFoundingOwner();

			// Upgrade text and action are set only when the listed player is the active player.
			// Otherwise the status stays "disabled" and the upgrade fields stay null.
			var canUpgrade = "disabled";

			string image = null;
			string level = null;
			string action = null;
			string upgrade = null;
			string upgrade_action = null;

			if (hq != null)
			{
				var hqType = hq.getOriginalType();
				image = mInfo.HQ(hqType).mzFootprintIcon;
				level = TEXT(mInfo.HQLevel(hq.getLevel()).meName);
				action = GuiUtils.buildActionInfo(ItemType.BOUGHT_PLAYER, hq.getTileID(), 0);
				if (player.getPlayer() == APP.getActivePlayer())
				{
					upgrade = TEXT("TEXT_HUDINFO_UPGRADE");
					// For the active player the status starts enabled (null), becomes "hidden" at
					// max upgrade, and becomes "disabled" when an upgrade is not possible now.
					canUpgrade = null;
					if (hq.isMaxUpgrade()) canUpgrade = "hidden";
					else if (!hq.canUpgrade(true)) canUpgrade = "disabled";
					upgrade_action = GuiUtils.buildActionInfo(ItemType.UPGRADE, hq.getID(), 0);
				}
			}
			boughtout.Add(new UIPlayerBoughtOutInfo
			{
				id = (int)player2,
				name = mGame.playerClient(player2).getNameText().Evaluate(TextManager.CurrentLanguage, 0),
				image = image,
				level = level,
				action = action,
				upgrade = upgrade,
				upgrade_action = upgrade_action,
				upgradeStatus = canUpgrade
			});
		}
		return boughtout;
	}

	/// <summary>
	/// Fills the buy, sell and buyout buttons for ePlayer's stock. Buy uses data 1000 and sell uses
	/// -1000. cooldown and cooldownPercentage stay -1 unless a buy cooldown applies.
	/// </summary>
	private void setupStockBuySellBuyoutButtons(PlayerType ePlayer, string sharePrice,
		out int cooldown, out int cooldownPercentage, out UIButton buy, out UIButton sell, out UIButton buyout)
	{
		var player = APP.gameClient().playerClient(ePlayer);
		var activePlayer = APP.getActivePlayer();
		var activePlayerClient = APP.activePlayerClient();

		cooldown = -1;
		cooldownPercentage = -1;

		var hasShift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

		string disabledBuy = null;
		// The active player cannot buy their own stock once they hold the initial share count.
		if (ePlayer == APP.getActivePlayer() && activePlayerClient.getSharesOwned(ePlayer) == mGame.getInitialShares())
		{
			disabledBuy = "disabled";
		}

		buyout = new UIButton();
		buy = new UIButton(null, null, GuiUtils.buildActionInfo(ItemType.STOCK, (int)ePlayer, 1000), disabledBuy);
		sell = new UIButton(null, null, GuiUtils.buildActionInfo(ItemType.STOCK, (int)ePlayer, -1000), activePlayerClient.canSellShares(ePlayer) ? null : "disabled");

		// SEVEN_DAYS hides all three stock buttons.
		if (mGame.isGameOption(GameOptionType.SEVEN_DAYS))
		{
			buyout.@set("hidden");
			buy.@set("hidden");
			sell.@set("hidden");
		}
		else
		{
			var showBuyout = false;
			// Buyout is only considered for other players. It appears in three cases. First, when
			// no shares are left or Shift is held, gated by canBuyout. Second, when the next
			// purchase crosses the threshold, gated by canBuyShares. Third, whenever canBuyout
			// already holds.
			if (ePlayer != activePlayer)
			{
				string disabled = null;
				if (player.getSharesAvailable() == 0 || hasShift)
				{
					showBuyout = true;
					if (!activePlayerClient.canBuyout(ePlayer, true))
						disabled = "disabled";
				}
				else if (mGame.isGameOption(GameOptionType.MAJORITY_BUYOUT)
					? player.getSharesAvailable() > 0 && activePlayerClient.getSharesOwned(ePlayer) + 1 > mInfo.Globals.INITIAL_TOTAL_SHARES / 2
					: player.getSharesAvailable() == 1 && activePlayerClient.getSharesOwned(ePlayer) == mGame.getInitialShares() - 1)
				{
					showBuyout = true;
					if (!activePlayerClient.canBuyShares(ePlayer, true))
						disabled = "disabled";
				}
				else if (activePlayerClient.canBuyout(ePlayer, true))
				{
					showBuyout = true;
				}

				if (showBuyout)
				{
					// The buyout button carries the share price as its label and the same +1000
					// stock action as buy.
					buyout.@set(sharePrice, null, GuiUtils.buildActionInfo(ItemType.STOCK, (int)ePlayer, 1000), disabled);
				}
			}

			var activePlayerClientNullable = mGame.playerClient(activePlayer);
			// During a buy cooldown, only the visible button is disabled: buyout if shown,
			// otherwise buy. cooldown is the turns left. The percentage is the elapsed share:
			// STOCK_DELAY 20 with 5 turns left gives 100 - 500/20 = 75. The guard avoids dividing
			// by zero.
			if (activePlayerClientNullable.isBuySharesInCooldown(ePlayer))
			{
				if (showBuyout) buyout.@set("disabled");
				else buy.@set("disabled");

				cooldown = mGame.playerClient(activePlayer).getStockDelay(ePlayer) - mGame.getTurnCount();
				if (mInfo.Globals.STOCK_DELAY != 0) cooldownPercentage = 100 - 100 * cooldown / mInfo.Globals.STOCK_DELAY;
			}
			else if (showBuyout && player.getSharesAvailable() == 0)
			{
				// This recheck is only reached with no cooldown and no shares available.
				if (!activePlayerClient.canBuyout(ePlayer, true))
				{
					buyout.@set("disabled");
				}
			}
			else if (!activePlayerClient.canBuyShares(ePlayer, true))
			{
				// Buy is disabled here only when there is no cooldown and the zero-shares buyout
				// case did not apply.
				buy.@set("disabled");
			}
		}
	}

	/// <summary>
	/// Builds one row of the player list. The name is decorated in a fixed order: AI prefix,
	/// observer markers, real name for observers under hidden identities, the colony-shares
	/// wrapper, then the bond rating. Each step wraps the result of the earlier ones.
	/// </summary>
	private UIPlayerInfo buildPlayerListInfo(PlayerType ePlayer, List<BuildingType> aSpecialBuildings)
	{
		var activePlayer = APP.getActivePlayer();
		var player = mGame.playerClient(ePlayer);

		List<UIPlayerSpecialBuildingsInfo> specialBuildings = new List<UIPlayerSpecialBuildingsInfo>();

		// name and AI
		string name = player.getNameText().Evaluate(TextManager.CurrentLanguage, 0);

		if (player.wasEverHuman() && !player.isHuman())
			name = "[AI] " + name;

		if (APP.IsObserver && activePlayer == ePlayer)
			name = "% " + name.ToUpper() + " %";

		if (this.mGame.isGameOption(GameOptionType.HIDDEN_IDENTITIES) && !player.showRealName() && APP.IsObserver)
			name += " (" + player.getRealName() + ")";

		if (mGame.isGameOption(GameOptionType.SEVEN_DAYS) && player.getColonySharesOwned() > 0)
			name = TEXT("TEXT_HUDINFO_PLAYER_COLONY_SHARES", name.ToText(), player.getColonySharesOwned().ToText());

		var bondRating = player.getBondRating();
		// A bond rating of 0 adds no suffix.
		if (bondRating != 0)
		{
			name += " [" + TEXT(mInfo.bond(bondRating).meName) + "]";
		}

		List<UIPlayerPerksInfo> perks = getPerks(player);

		string price = null;
		// Dead players get a null price and no special buildings.
		if (player.isAlive())
		{
			price = Utils.getShareString(player.getSharePrice(), false);

			// Counts buildings per visible type for the active team, skipping tiles whose
			// ownership is not real. Frozen buildings and visible constructions are both counted
			// as under construction.
			var aBuildings = new int[(int)mInfo.buildingsNum()];
			var aBuildingsFrozen = new int[(int)mInfo.buildingsNum()];
			foreach (var buildingID in player.getBuildingList())
			{
				var building = mGame.buildingClient(buildingID);
				if (!building.tileClient().isOwnerReal()) continue;

				var team = APP.getActiveTeam();
				var buildingType = building.getVisibleType(team);
				if (building.isFrozen()) aBuildingsFrozen[(int)buildingType]++;
				else aBuildings[(int)buildingType]++;
			}

			foreach (var constructionID in player.getConstructionList())
			{
				var construction = mGame.constructionClient(constructionID);
				if (construction.isHidden(APP.getActivePlayer())) continue;
				var buildingType = construction.getType();
				aBuildingsFrozen[(int)buildingType]++;
			}

			// A special type is listed if any exist or the player could build one. Active wins
			// over constructing, and the count shows only above 1. Example: 1 active and 1
			// constructing gives "active" and "2".
			foreach (var buildingType in aSpecialBuildings)
			{
				string status = null;
				var active = aBuildings[(int)buildingType];
				var cons = aBuildingsFrozen[(int)buildingType];
				var countBuildings = active + cons;

				if (active > 0) status = "active";
				else if (cons > 0) status = "constructing";

				if (countBuildings > 0
					|| player.canConstructPlayer(buildingType, false, null))
				{
					specialBuildings.Add(new UIPlayerSpecialBuildingsInfo
					{
						image = mInfo.building(buildingType).mzImageAsset,
						status = status,
						count = countBuildings > 1 ? countBuildings.ToString() : null
					});
				}
			}
		}

		string action = null;
		// Observers switch the viewed player on click; everyone else opens player info.
		if (APP.IsObserver) action = GuiUtils.buildActionInfo(ItemType.OBSERVER_CHANGE_PLAYER, (int)ePlayer, 0);
		else action = GuiUtils.buildActionInfo(ItemType.PLAYER_INFO, (int)ePlayer, 0);

		var listPlayerOrder = guiUpdatePlayerStockList(ePlayer);

		int cooldown;
		int cooldownPercentage;
		UIButton buy, sell, buyout;
		// The price doubles as the buyout label, so it is null for dead players.
		setupStockBuySellBuyoutButtons(ePlayer, price, out cooldown, out cooldownPercentage, out buy, out sell, out buyout);

		// Set player icon
		string footprint_icon = null;
		string hqlevel = null;
		var hqtype = player.getHQ();
		if (hqtype != HQType.NONE)
		{
			footprint_icon = mInfo.HQ(hqtype).mzFootprintIcon;

			// The level comes only from the starting HQ; with no starting HQ the level stays null
			// even though the icon is set.
			var startingHQ = GameHelpers.getStartingHQ(ePlayer);
			if (startingHQ != null)
			{
				hqlevel = TEXT(mInfo.HQLevel(startingHQ.getLevel()).meName);
			}
		}

		// No header image is ever set in this method.
		string headerImage = null;

		var actionshares = GuiUtils.buildActionInfo(ItemType.STOCK_LINE, (int)ePlayer, 0);

		List<UIPlayerBoughtOutInfo> boughtout = getBoughtOutPlayers(player);

		string info = null;
		string threatAction = null;
		// buyout check
		if (APP.activePlayerClient().isAlive())
		{
			// While the active player is alive, other players show the active player's buyout
			// percent as a threat once it reaches 50.
			if (ePlayer != APP.getActivePlayer() && player.getBuyoutPercent(APP.getActivePlayer()) >= 50)
			{
				info = $"{player.getBuyoutPercent(APP.getActivePlayer())}%";
				threatAction = GuiUtils.buildActionInfo(ItemType.BUYOUT_THREAT, (int)ePlayer, -1);
			}
		}
		else if (player.isAlive())
		{
			// Once the active player is dead, every living player shows net worth: money plus the
			// cash value of resources.
			info = Utils.makeMoney(player.getMoney() + player.calculateResourceCashValue(true), false);
			threatAction = GuiUtils.buildActionInfo(ItemType.BUYOUT_THREAT,(int)ePlayer, -1);
		}

		return new UIPlayerInfo(
			(int)ePlayer,
			name,
			player.isAlive(),
			action,
			price,
			listPlayerOrder,
			cooldown.ToString(),
			cooldownPercentage.ToString(),
			headerImage,
			footprint_icon,
			hqlevel,
			actionshares,
			info,
			threatAction,
			buy,
			sell,
			buyout,
			boughtout,
			specialBuildings,
			perks
		);
	}
	/// <summary>
	/// Groups living players into teams under fixed keys: -1 for the active team when not
	/// observing, the team id for teams with more than one member, and 8 for solo players. Groups
	/// are sorted by key, so the active team comes first.
	/// </summary>
	private List<UITeamInfo> buildTeamList()
	{
		Dictionary<int, UITeamInfo> teams = new Dictionary<int, UITeamInfo>();

		// The special building list is computed once and shared by every player row.
		var specialBuildingTypes = mInfo.buildings().Where(o => Utils.isBuildingSpecial(o.meType)).Select(o => o.meType).ToList();

		var playerClients = mGame.getPlayerClientAliveAll();

		foreach (var p in playerClients)
		{
			int teamID;
			string teamName;

			if (p.getTeam() == APP.getActiveTeam() && !APP.IsObserver)
			{
				teamID = -1;
				// On the active team, the team name is used when there are teammates; a lone
				// player gets "You". Both cases give null outside team games.
				if (p.getNumTeammates() > 1) teamName = mGame.isTeamGame() ? mGame.getTeamName(p.getTeam()) : null;
				else teamName = mGame.isTeamGame() ? TEXT("TEXT_HUDINFO_YOU") : null;
			}
			else if (p.getTeammatesAll().Count() > 1)
			{
				teamID = (int)p.getTeam();
				teamName = mGame.getTeamName(p.getTeam());
			}
			else
			{
				teamID = 8;
				teamName = (mGame.isTeamGame() ? TEXT("TEXT_HUDINFO_OTHER_PLAYERS") : null);
			}
			// The first player placed in a group sets that group's name.
			if (!teams.ContainsKey(teamID))
			{
				teams.Add(teamID, new UITeamInfo()
				{
					id = teamID,
					name = teamName,
					players = new List<UIPlayerInfo>()
				});
			}

			teams[teamID].players.Add(buildPlayerListInfo(p.getPlayer(), specialBuildingTypes));
		}

		var ret = teams.OrderBy(k => k.Key).Select(k => k.Value).ToList();

		for (var i = 0; i < ret.Count(); i++)
		{
			var team = ret[i];
			// Writing back ret[i] keeps the sorted list whether UITeamInfo is a class or a struct.
			team.players = team.players.OrderBy(p => (PlayerType)p.id, new playerSorterClass()).ToList();
			ret[i] = team;
		}

		return ret;
	}

	/// <summary>
	/// Options come in a fixed order: the power toggle always, then resupply, auto-supply, ship and
	/// scrap when allowed. With Shift held, toggle, ship and scrap switch to their all-of-type
	/// actions and are marked "shiftModifier".
	/// </summary>
	private List<UISelectedOptionInfo> updateBuildingOptionList(IBuildingClient building)
	{
		var options = new List<UISelectedOptionInfo>();

		// Switch OFF
		var hasShift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

		var infobuilding = APP.infos().building(building.getType());

		var iconToggle = building.isOff() ? "poweroff.svg" : "poweron.svg";

		string status = null;
		string action = null;
		string helpToggle = null;

		if (!hasShift)
		{
			action = $"{(int)ItemType.TOGGLE_OFF}, {building.getID()}, 0";
			helpToggle = building.isOff() ? TEXT("TEXT_HUDINFO_TURN_ON") : TEXT("TEXT_HUDINFO_TURN_OFF");
		}
		else
		{
			var bname = TEXT(infobuilding.meName);
			action = GuiUtils.buildActionInfo(ItemType.TOGGLE_OFF_ALL, building.getID(), -1);
			helpToggle = (building.isOff() ? TEXT("TEXT_HUDINFO_TURN_ON_ALL_BUILDING", bname.ToText())
				: TEXT("TEXT_HUDINFO_TURN_OFF_ALL_BUILDING", bname.ToText()));
			status = "shiftModifier";
		}

		// When the building cannot be toggled, "disabled" replaces any "shiftModifier" status.
		if (!building.canToggleOff())
		{
			status = "disabled";
		}

		options.Add(new UISelectedOptionInfo
		{
			description = helpToggle,
			count = -1,
			icon = iconToggle,
			action = action,
			status = status,
		});


		// Resupply
		if (building.canSupplyBuilding())
		{
			string help;
			string action2;
			string icon;
			string supplyStatus = null;
			action2 = GuiUtils.buildActionInfo(ItemType.SUPPLY_BUILDING, building.getID(), -1);

			icon = "supply.svg";
			help = TEXT("TEXT_HUDINFO_SUPPLY_BUILDING");

			// Resupply is enabled only if some wanted resource needs more input than is stockpiled
			// and is not already being resupplied.
			var resourceUseful = false;
			for (ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); resourceType++)
			{
				if (building.wantsInput(resourceType)
					&& mGame.resourceInput(building.getType(), resourceType, building.tileClient(), building.getOwner(), false) > building.getResourceStockpile(resourceType)
					&& !Utils.isBuildingBeingResupplied(building, resourceType, APP.gameClient())
					)
				{
					resourceUseful = true;
				}
			}

			if (!resourceUseful)
			{
				supplyStatus = "disabled";
			}

			options.Add(new UISelectedOptionInfo
			{
				description = help,
				count = -1,
				icon = icon,
				action = action2,
				status = supplyStatus,
			});
		}

		if (building.wantsAnyInput())
		{
			// This action is keyed by building type, not id, and its label reflects the current
			// auto-supply state; it has no icon or status.
			var shiftAction = GuiUtils.buildActionInfo(ItemType.AUTO_SUPPLY_BUILDINGS, (int)building.getType(), 0);
			string shiftHelp = null;

			if (building.ownerClient().isAutoSupplyBuildingsInput(building.getType()))
			{
				shiftHelp = TEXT("TEXT_HUDINFO_STOP_AUTO_SUPPLY_ALL", infobuilding.meName.ToText());
			}
			else
			{
				shiftHelp = TEXT("TEXT_HUDINFO_START_AUTO_SUPPLY_ALL", infobuilding.meName.ToText());
			}
			options.Add(new UISelectedOptionInfo
			{
				description = shiftHelp,
				count = -1,
				icon = null,
				action = shiftAction,
				status = null
			});
		}

		// Ship
		if (building.canSendResourcesManual())
		{
			string shipStatus = null;
			string action2 = null;
			string helpShip = null;

			if (!hasShift)
			{
				action2 = GuiUtils.buildActionInfo(ItemType.SEND_RESOURCES, building.getID(), 0);
				helpShip = TEXT("TEXT_HUDINFO_SHIP_RESOURCES");
				// Manual shipping is enabled once any resource stockpile is above zero; the Shift
				// version is never disabled here.
				var resourceUseful = false;
				for (ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); resourceType++)
				{
					if (building.getWholeResourceStockpile(resourceType) > 0)
					{
						resourceUseful = true;
						break;
					}
				}
				if (!resourceUseful)
				{
					shipStatus = "disabled";
				}
			}
			else
			{
				action2 = GuiUtils.buildActionInfo(ItemType.SEND_RESOURCES_ALL, building.getID(), 0);
				helpShip = TEXT("TEXT_HUDINFO_SHIP_RESOURCES_FROM_ALL_BUILDING", infobuilding.meName.ToText());
				shipStatus = "shiftModifier";
			}

			options.Add(new UISelectedOptionInfo
			{
				description = helpShip,
				count = -1,
				icon = "ship-resources.svg",
				action = action2,
				status = shipStatus,
			});
		}


		// End game use for: Scrap
		if (building.canScrap())
		{
			string scrapStatus = null;
			string actionScrap = null;
			string helpScrap = null;
			if (hasShift)
			{
				actionScrap = GuiUtils.buildActionInfo(ItemType.SCRAP_ALL, building.getID(), 0);
				helpScrap = TEXT("TEXT_HUDINFO_SCRAP_ALL", infobuilding.meName.ToText());
				scrapStatus = "shiftModifier";
			}
			else
			{
				helpScrap = TEXT("TEXT_HUDINFO_SCRAP");
				actionScrap = GuiUtils.buildActionInfo(ItemType.SCRAP, building.getID(), 0);
			}
			options.Add(new UISelectedOptionInfo
			{
				description = helpScrap,
				count = -1,
				icon = "scrap.svg",
				action = actionScrap,
				status = scrapStatus,
			});
		}
		return options;
	}

	/// <summary>
	/// Returns a single upgrade option: hidden at max level, disabled when an upgrade is not
	/// possible now.
	/// </summary>
	private List<UISelectedOptionInfo> updateHQOptionList(IHQClient hq)
	{
		var options = new List<UISelectedOptionInfo>();
		var action = GuiUtils.buildActionInfo(ItemType.UPGRADE, hq.getID(), 0);

		string status = null;
		if (hq.isMaxUpgrade()) status = "hidden";
		else if (!hq.canUpgrade(true)) status = "disabled";
		options.Add(new UISelectedOptionInfo
		{
			description = TEXT("TEXT_HUDINFO_UPGRADE_HQ"),
			count = -1,
			action = action,
			icon = "upgrade.svg",
			status = status
		});
		return options;
	}

	/// <summary>
	/// The status variable is shared between both options; abandon always leaves it null. For
	/// repair, canRepair(false) decides whether the option appears and canRepair(true) decides
	/// whether it is enabled.
	/// </summary>
	private List<UISelectedOptionInfo> updateConstructionOptionList(IConstructionClient construction)
	{
		var options = new List<UISelectedOptionInfo>();
		string action = null;
		string status = null;
		if (construction.canAbandon())
		{
			action = GuiUtils.buildActionInfo(ItemType.ABANDON, construction.getID(), 0);
			options.Add(new UISelectedOptionInfo
			{
				description = TEXT("TEXT_HUDINFO_ABANDON_CONSTRUCTION"),
				count = -1,
				icon = "cancel.svg",
				action = action,
				status = status
			});
		}

		if (construction.canRepair(false))
		{
			action = GuiUtils.buildActionInfo(ItemType.REPAIR, construction.getID(), 0);
			if (construction.canRepair(true)) status = null;
			else status = "disabled";
			options.Add(new UISelectedOptionInfo
			{
				description = TEXT("TEXT_HUDINFO_REPAIR"),
				count = -1,
				icon = "repair.svg",
				action = action,
				status = status
			});
		}
		return options;
	}
	/// <summary>
	/// Cancel claim and cancel construct are checked separately, so both may appear.
	/// </summary>
	private List<UISelectedOptionInfo> updateTileOptionList(ITileClient tile)
	{

		var list = new List<UISelectedOptionInfo>();
		string action;
		string status;


		if (APP.activePlayerClient().canCancelClaim(tile))
		{
			action = GuiUtils.buildActionInfo(ItemType.CANCEL_CLAIM, tile.getID(), 0);
			status = null;
			list.Add(new UISelectedOptionInfo
			{
				description = TEXT("TEXT_HUDINFO_CANCEL_CLAIM"),
				count = -1,
				icon = "cancel.svg",
				action = action,
				status = status
			});
		}
		if (APP.activePlayerClient().canCancelConstruct(tile))
		{
			action = GuiUtils.buildActionInfo(ItemType.CANCEL_CONSTRUCT, tile.getID(), 0);
			status = null;
			list.Add(new UISelectedOptionInfo
			{
				description = TEXT("TEXT_HUDINFO_CANCEL_CONSTRUCT"),
				count = -1,
				icon = "cancel.svg",
				action = action,
				status = status
			});
		}
		return list;
	}

	/// <summary>
	/// On the active player's own tile, the first of building, HQ or construction decides the
	/// options. An own tile with none of these, or an unowned tile, gets tile options. Other
	/// players' tiles and an empty selection get an empty list. The profile scope closes on every
	/// return.
	/// </summary>
	private List<UISelectedOptionInfo> guiUpdateSelectedOptionList()
	{
		using (new UnityProfileScope("HUDInfoBuilder::guiUpdateSelectedOptionList"))
		{
			var list = new List<UISelectedOptionInfo>();
			var tile = mListener.GetSelectedTile();
			if (tile != null)
			{
				// MY TILE
				if (tile.getOwner() == APP.getActivePlayer())
				{
					var building = tile.buildingClient();
					if (building != null) return updateBuildingOptionList(building);

					var hq = tile.hqClient();
					if (hq != null) return updateHQOptionList(hq);

					var construction = tile.constructionClient();
					if (construction != null) return updateConstructionOptionList(construction);
				}

				// NO-MANS LAND
				if (tile.getOwner() == PlayerType.NONE || tile.getOwner() == APP.getActivePlayer())
				{
					return updateTileOptionList(tile);
				}
			}
			return list;
		}
	}

	private List<UIBuildingOrderInfo> guiUpdateBuildingOrderList()
	{
		// Always returns an empty list.
		var order = new List<UIBuildingOrderInfo>() ;
		return order;
	}
}
