/*
 * Builds HUD tooltips for game actions and for player and order summaries. The actions covered are
 * HQ upgrades, construction, espionage, research, patents, launches, stock trades, black market
 * items and auctions. Each public entry point reads live state through AppMain.gApp and fills
 * either a TooltipCostData or a TooltipGeneralData. A TooltipCostData holds a title, descriptions,
 * a total, requirement rows and blocking text; a TooltipGeneralData holds a header and description
 * lines. The filled data is passed with the target RectTransform to
 * TooltipControl.instance.BuildTooltip. Resource costs go through getResourceCostList into a
 * per-resource array, then through getResourceRequirements, which turns each positive entry into a
 * row and updates the data's affordability flag by reference. The description helpers at the end
 * build text shared by several tooltips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OffworldInterfaces;
using UnityEngine;

/// <summary>
/// Holds no fields, so every tooltip is rebuilt from the current game state on each call, and
/// nothing is cached between calls.
/// </summary>
public static class HUDTooltipBuilder
{
	/// <summary>
	/// These are thin wrappers over AppMain.TEXT. The four overloads take a string key or a
	/// TextType, with or without ITextVariable arguments, so the rest of the class can write
	/// TEXT(...) unqualified.
	/// </summary>
	public static string TEXT(string key)
	{
		return AppMain.TEXT(key);
	}

	public static string TEXT(TextType type)
	{
		return AppMain.TEXT(type);
	}

	public static string TEXT(string key, params ITextVariable[] arguments)
	{
		return AppMain.TEXT(key, arguments);
	}

	public static string TEXT(TextType type, params ITextVariable[] arguments)
	{
		return AppMain.TEXT(type, arguments);
	}

    /// <summary>
    /// Asks the current language's info, through TextManager.CurrentLanguageInfo, for the plural
    /// category of value.
    /// </summary>
    public static PluralType GetPluralType(int value)
    {
        return TextManager.CurrentLanguageInfo.GetPluralType(value);
    }

	/// <summary>
	/// Builds the HQ upgrade tooltip for the HQ at HQIndex. A maxed HQ gets only a title and a
	/// description. Otherwise it gets the next level's name, claim and life-support text, an
	/// optional money total and one row per resource the upgrade costs.
	/// </summary>
	public static void Upgrade(RectTransform rect, int HQIndex)
	{
		TooltipCostData data = new TooltipCostData();
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IPlayerClient player = game.playerClient(APP.getActivePlayer());
		IHQClient hq = game.hqClient(HQIndex);
		// The max-level branch sets no cost title, cost value or requirement rows.
		if (hq.isMaxUpgrade())
		{
			data.title = TEXT("TEXT_HUDINFO_HQ_MAX_LEVEL_TITLE");
			data.descriptions.Add(APP.PoolManager.AcquireTooltipDescTextData(TEXT("TEXT_HUDINFO_HQ_MAX_LEVEL_DESCRIPTION")));
		}
		else
		{
			// hq.getLevel() + 1 is the level the upgrade reaches, and its name fills the title.
			data.title = TEXT("TEXT_HUDINFO_UPGRADE_HQ_LEVEL", APP.infos().HQLevel(hq.getLevel() + 1).meName.ToText());
			// UpgradeDescription returns markup, which is converted for Unity UI before being
			// wrapped in a pooled description entry.
			data.descriptions.Add(APP.PoolManager.AcquireTooltipDescTextData(
				TextManager.ConvertMarkupToUnityUI(UpgradeDescription(APP, hq))));
			// The money total is shown only when the rules set allows auto-buy; with mbNoAutoBuy
			// set, the tooltip relies on the resource rows alone.
			if (!APP.infos().rulesSet(game.getRulesSet()).mbNoAutoBuy)
			{
				data.totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
				int cost = hq.getUpgradeMoneyCost();
				data.totalCostValue = Utils.makeMoney(cost);
				// Money equal to the cost counts as affordable, for example 500 against a cost of
				// 500.
				data.totalCostCanAfford = (player.getMoney() >= cost);
			}
			HQLevelType hqLevel = hq.getLevel();
			// Captured once so the lambda uses the current level, not one read again for every
			// resource.
			int[] resourceCostList = getResourceCostList(APP.infos(), (ResourceType resource) => hq.getUpgradeResourceCost(resource, hqLevel));
			// Assigns a fresh list, so resource rows are the only requirements shown for an HQ
			// upgrade.
			data.requirements = getResourceRequirements(APP, game, resourceCostList, ref data);
		}
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Builds the construction tooltip for one building type. Requirement rows are added in a fixed
	/// order: HQ level, then perks, then resources. Each unmet HQ or perk requirement clears
	/// totalCostCanAfford and sets the blocking text, and the money check runs only while nothing
	/// has cleared the flag.
	/// </summary>
	public static void Construct(RectTransform rect, BuildingType building)
	{
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IInfos info = APP.infos();
		TooltipCostData data = new TooltipCostData();
		IPlayerClient player = game.playerClient(APP.getActivePlayer());
		InfoBuilding buildingInfo = info.building(building);
		data.title = TEXT("TEXT_HUDINFO_CONSTRUCT_BUILDING", buildingInfo.meName.ToText());
		string hotkey = string.Empty;
		// Hotkey text comes only from the first key combination of the binding, with its key codes
		// joined by " + ". For example, two codes give "first + second"; a binding of NONE leaves
		// the hotkey empty.
		if (buildingInfo.meKeyBinding != KeyBindingType.NONE)
		{
			InfoKeyBinding keyBinding = APP.KeyBindingManager.KeyBinding(buildingInfo.meKeyBinding);
			hotkey = string.Empty;
			// A binding with no key combinations also leaves the hotkey empty.
			if (keyBinding.mcKeyCodes.Count > 0)
			{
				for (int i = 0; i < keyBinding.mcKeyCodes[0].Count; i++)
				{
					KeyCode code = keyBinding.mcKeyCodes[0][i];
					hotkey += GuiUtils.convertKeyCodeToText(code);
					// The separator is added after every key but the last, so a single key gets no
					// " + ".
					if (i < keyBinding.mcKeyCodes[0].Count - 1)
					{
						hotkey += " + ";
					}
				}
			}
		}
		data.hotkey = hotkey;
		// Perk levels are only counted in campaign games; elsewhere yields are described with no
		// perk bonus.
		int perkCount = APP.gameClient().isCampaign() ? player.getBuildingClassLevel(info.building(building).meClass) : 0;
		// Descriptions are replaced wholesale by ConstructionDescriptions, which passes perkCount
		// down to the yield estimates.
		data.descriptions = ConstructionDescriptions(APP, building, perkCount);
		// The cost is read here and used again in the money check further down; that check is
		// skipped under mbNoAutoBuy, just like the total itself.
		int cost = player.getBuildingMoneyCost(building);
		if (!info.rulesSet(game.getRulesSet()).mbNoAutoBuy)
		{
			data.totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
			data.totalCostValue = Utils.makeMoney(cost);
		}
		// Only buildings needing an HQ above level 1 get an HQ requirement row.
		if ((int)buildingInfo.meMinLevel > 1)
		{
			// A value of -1 means there is no per-HQ limit, and the check falls back to the
			// highest HQ level owned.
			if (buildingInfo.miMinLevelPerHQ != -1)
			{
				// A false result from requiresMoreHQs means the per-HQ limit is met.
				bool hasMinLevelPerHQ = !player.requiresMoreHQs(building);
				// The message is built up front because it serves both as the row text and, when
				// the requirement is unmet, as the blocking text.
				string missingMinLevelPerHQRequirement = TEXT("TEXT_HUDINFO_MAX_PER_LEVEL", buildingInfo.miMinLevelPerHQ.ToText(), ((int)buildingInfo.meMinLevel).ToText());
				// The three flags follow the order getResourceRequirement uses for its rows:
				// wholly met, partial, affordable. A met requirement is therefore (true, false,
				// true) and an unmet one (false, true, false).
				data.requirements.Add(new TooltipCostRequirementData(hasMinLevelPerHQ, !hasMinLevelPerHQ, hasMinLevelPerHQ, missingMinLevelPerHQRequirement, string.Empty));
				if (!hasMinLevelPerHQ)
				{
					// Clearing the flag here also keeps the money check further down from setting
					// it back to true.
					data.totalCostCanAfford = false;
					data.SetBlockingText(missingMinLevelPerHQRequirement);
				}
			}
			else
			{
				// Compares the player's highest HQ level with the building's minimum; for example,
				// highest 2 against minimum 3 is unmet.
				bool hasMinLevel = (player.getHQHighest() >= buildingInfo.meMinLevel);
				string missingMinLevelRequirement = TEXT("TEXT_HUDINFO_REQUIRES_LEVEL_HQ", ((int)buildingInfo.meMinLevel).ToText());
				data.requirements.Add(new TooltipCostRequirementData(hasMinLevel, !hasMinLevel, hasMinLevel, missingMinLevelRequirement, string.Empty));
				if (!hasMinLevel)
				{
					data.totalCostCanAfford = false;
					data.SetBlockingText(missingMinLevelRequirement);
				}
			}
		}
		// The perk row is added only when more perks are needed, so it is always shown as unmet
		// and always blocks.
		if (player.requiresMorePerks(building))
		{
			BuildingClassType buildingClassType = info.building(building).meClass;
			// Picks the "another perk" wording when the class belongs to an order building and the
			// player already has a level in it.
			bool hasClassLevel = info.buildingClass(buildingClassType).meOrderType != OrderType.NONE && 0 < player.getBuildingClassLevel(buildingClassType);
			// Perk names are appended straight after this heading text.
			string perkRequirement = (!hasClassLevel) ? TEXT("TEXT_HUDINFO_REQUIRES_PERK") : TEXT("TEXT_HUDINFO_REQUIRES_PERK_ANOTHER");
			bool isFirstPerk = true;
			// Lists every perk that unlocks this building class, joined with commas after the
			// first.
			for (PerkType perkType = (PerkType)0; (int)perkType < (int)info.perksNum(); perkType = (PerkType)((int)perkType + 1))
			{
				if (info.perk(perkType).meBuildingClassLevel == buildingClassType)
				{
					if (!isFirstPerk)
					{
						perkRequirement += ", ";
					}
					perkRequirement += TEXT(info.perk(perkType).meName);
					isFirstPerk = false;
				}
			}
			data.requirements.Add(new TooltipCostRequirementData(false, true, false, perkRequirement, string.Empty));
			data.totalCostCanAfford = false;
			data.SetBlockingText(perkRequirement);
		}
		// Money is checked only while nothing earlier has blocked construction, so a missing HQ
		// level or perk is not overwritten by an affordable price.
		if (!APP.infos().rulesSet(game.getRulesSet()).mbNoAutoBuy && data.totalCostCanAfford)
		{
			// With no earlier block, the flag becomes the result of the money comparison, and
			// equal money counts as affordable.
			data.totalCostCanAfford = (player.getMoney() >= cost);
		}
		// Per-resource costs come from the player. They become rows through
		// getResourceRequirements, which may also clear totalCostCanAfford.
		int[] resourceCostList = getResourceCostList(
			APP.infos(), (ResourceType resource) => player.getBuildingResourceCost(building, resource));
		// Resource rows are appended after the HQ level and perk rows built above.
		data.requirements.AddRange(getResourceRequirements(APP, game, resourceCostList, ref data));
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Builds the tooltip for buying an espionage action. It has no rules-set check and no resource
	/// rows: the money total is always shown, and there is at most one requirement row, for the
	/// espionage order building.
	/// </summary>
	public static void Espionage(RectTransform rect, EspionageType espionage)
	{
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IInfos info = APP.infos();
		TooltipCostData data = new TooltipCostData();
		IPlayerClient player = game.playerClient(APP.getActivePlayer());
		InfoEspionage espionageInfo = info.espionage(espionage);
		data.title = TEXT(espionageInfo.meName);
		// The description wording is chosen by mbSurplus, giving either the surplus text or the
		// shortage text.
		data.AddDescriptionLine(TEXT(espionageInfo.mbSurplus ? "TEXT_HUDHELP_ESPIONAGE_SURPLUS" : "TEXT_HUDHELP_ESPIONAGE_SHORTAGE", espionageInfo.meName.ToText()));
		data.totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
		// A missing espionage building sets the blocking text but leaves affordability unchanged.
		AddOrderBuildingRequirement(data, player, info, OrderType.ESPIONAGE, "TEXT_HUDHELP_ESPIONAGE_NEED_BUILDING", "TEXT_HUDHELP_ESPIONAGE_NO_BUILDING");
		int cost = player.getEspionageCost(espionage);
		data.totalCostValue = Utils.makeMoney(cost);
		// Money equal to the cost counts as affordable here.
		data.totalCostCanAfford = (player.getMoney() >= cost);
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Builds the tooltip for queuing the next level of a technology. When no further level can be
	/// queued, it shows a max message instead.
	/// </summary>
	public static void Research(RectTransform rect, TechnologyType tech)
	{
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IInfos info = APP.infos();
		IPlayerClient player = game.playerClient(APP.getActivePlayer());
		TooltipCostData data = new TooltipCostData();
		// Once the level being researched is the last one, the tooltip shows the max message and
		// no cost.
		if (player.getTechnologyLevelResearching(tech) >= info.technologyLevelsNum() - 1)
		{
			// The max branch sets no cost title, cost value or requirement rows.
			data.title = TEXT("TEXT_HUDINFO_RESEARCH_MAX_TITLE");
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_RESEARCH_MAX_DESCRIPTION", info.technology(tech).meName.ToText()));
		}
		else
		{
			// The level shown is the one after the level currently being researched, so queued
			// research is counted.
			TechnologyLevelType techLevel = player.getTechnologyLevelResearching(tech) + 1;
			// The level info supplies the level name used in the title.
			InfoTechnologyLevel techLevelInfo = info.technologyLevel(techLevel);
			data.title = TEXT("TEXT_HUDINFO_RESEARCH_TECHNOLOGY", techLevelInfo.meName.ToText(), info.technology(tech).meName.ToText());
			// ResearchDescription fills the descriptions for the level being shown, replacing the
			// existing list.
			data.descriptions = ResearchDescription(tech, techLevel);
			if (!APP.infos().rulesSet(game.getRulesSet()).mbNoAutoBuy)
			{
				data.totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
				// The cost is the player's research cost for this technology.
				int cost = player.getResearchCost(tech);
				data.totalCostValue = Utils.makeMoney(cost);
				// Uses a strict comparison, unlike the other costs here, so money exactly equal to
				// the cost shows as unaffordable.
				data.totalCostCanAfford = (player.getMoney() > cost);
			}
			// The research building row is added before the resource rows, so it is listed first.
			AddOrderBuildingRequirement(data, player, info, OrderType.RESEARCH, "TEXT_HUDHELP_RESEARCH_NEED_BUILDING", "TEXT_HUDHELP_RESEARCH_NO_BUILDING");
			int[] resourceCostList = getResourceCostList(APP.infos(),
				(ResourceType resource) => player.getResearchResourceCost(tech, resource));
			// Resource rows are appended, and they may clear totalCostCanAfford through the ref
			// argument.
			data.requirements.AddRange(getResourceRequirements(APP, game, resourceCostList, ref data));
		}
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Builds the tooltip for acquiring a patent. It contains the title, ownership blocking text,
	/// the patent's effects and time, an optional money total, the building row and the resource
	/// rows.
	/// </summary>
	public static void Patent(RectTransform rect, PatentType patent)
	{
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IInfos info = APP.infos();
		InfoPatent patentInfo = info.patent(patent);
		IPlayerClient player = game.playerClient(APP.getActivePlayer());
		TooltipCostData data = new TooltipCostData();
		data.title = TEXT("TEXT_HUDINFO_PATENT", patentInfo.meName.ToText());
		PlayerType patentPlayer = game.getPatentPlayer(patent);
		// Only a patent that has an owner and is not available to the active player is blocked as
		// already patented; a NONE owner skips the check.
		if (patentPlayer != PlayerType.NONE && !player.isPatentAvailable(patent))
		{
			// The owner's name fills the message.
			data.SetBlockingText(TEXT("TEXT_HUDINFO_ALREADY_PATENTED", game.playerClient(patentPlayer).getNameText()));
		}
		// PatentDescription lists each nonzero effect of the patent on its own line.
		data.AddDescriptionLine(HUDTooltipBuilder.PatentDescription(patent));
		// Patent time is divided by the order rate before turning it into seconds; a rate of zero
		// would throw a division by zero.
		data.AddDescriptionLine(TEXT("TEXT_HUDINFO_PATENT_TIME", Utils.getSecondsFromTurns(patentInfo.miTime / APP.activePlayerClient().getOrderRate(OrderType.PATENT), APP.gameClient()).ToText()));
		if (!APP.infos().rulesSet(game.getRulesSet()).mbNoAutoBuy)
		{
			data.totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
			int cost = player.getPatentCost(patent);
			data.totalCostValue = Utils.makeMoney(cost);
			// Money equal to the cost counts as affordable here.
			data.totalCostCanAfford = (player.getMoney() >= cost);
		}
		AddOrderBuildingRequirement(data, player, info, OrderType.PATENT, "TEXT_HUDHELP_PATENT_NEED_BUILDING", "TEXT_HUDHELP_PATENT_NO_BUILDING");
		// Unlike construction and research, resource costs here come straight from the patent's
		// info table, indexed by resource number, rather than from the player.
		int[] resourceCostList = getResourceCostList(APP.infos(),
			(ResourceType resource) => patentInfo.maiResourceCost[(int)resource]);
		data.requirements.AddRange(getResourceRequirements(APP, game, resourceCostList, ref data));
		// Set last so an already-started patent shows this message over any earlier blocking text.
		if (player.isPatentStarted(patent))
		{
			data.SetBlockingText(TEXT("TEXT_HUDHELP_PATENT_ALREADY_RESEARCHING", patentInfo.meName.ToText()));
		}
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Builds the tooltip for launching a resource. The total shows revenue rather than a cost, and
	/// a launch needs a full batch of miLaunchQuantity in the stockpile.
	/// </summary>
	public static void Launch(RectTransform rect, ResourceType resource)
	{
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IInfos info = APP.infos();
		IPlayerClient player = game.playerClient(APP.getActivePlayer());
		TooltipCostData data = new TooltipCostData();
		data.title = TEXT("TEXT_HUDINFO_LAUNCH_TITLE", info.resource(resource).miLaunchQuantity.ToText(), info.resource(resource).meName.ToText());
		data.AddDescriptionLine(TEXT("TEXT_HUDINFO_LAUNCH_DESCRIPTION", info.resource(resource).miLaunchQuantity.ToText(), info.resource(resource).meName.ToText()));
		data.AddDescriptionLine(TEXT("TEXT_HUDINFO_LAUNCH_AUTO_LAUNCH_DIRECTIONS"));
		// The revenue title replaces the cost title used elsewhere, and totalCostValue carries the
		// revenue amount.
		data.totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_REVENUE_TITLE");
		data.totalCostValue = Utils.makeMoney(player.getLaunchRevenue(resource));
		AddOrderBuildingRequirement(data, player, info, OrderType.LAUNCH, "TEXT_HUDHELP_LAUNCH_NEED_BUILDING", "TEXT_HUDHELP_LAUNCH_NO_BUILDING");
		int launchQuantity = info.resource(resource).miLaunchQuantity;
		// Capped at the launch quantity so the progress row never reads above full, e.g. 140 of
		// 100 shows as 100/100.
		int accumulation = Mathf.Min(player.getWholeResourceStockpile(resource, true), launchQuantity);
		// Because accumulation is capped at launchQuantity, isFull is true only when the stockpile
		// reaches the batch size; for example, 99 of 100 is not full.
		bool isFull = (accumulation >= launchQuantity);
		if (!isFull)
		{
			// An incomplete batch clears affordability and explains the shortfall in the blocking
			// text.
			data.totalCostCanAfford = false;
			data.SetBlockingText(TEXT("TEXT_HUDINFO_NEEDED_TO_LAUNCH", info.resource(resource).miLaunchQuantity.ToText(), info.resource(resource).meName.ToText()));
		}
		// The progress row is given null as its buy cost, so it shows only the have-over-need
		// count.
		data.requirements.Add(new TooltipCostRequirementData(isFull, !isFull, isFull, GuiUtils.resourceUnityIconAndText(resource), TEXT("TEXT_HUDINFO_RESOURCE_RATE", Utils.addCommas(accumulation).ToText(), Utils.addCommas(launchQuantity).ToText()), null));
		// Launch costs come from each resource's miLaunchCost in the info table. The lambda
		// parameter is named resourceLoop so it does not clash with the resource argument.
		int[] resourceCostList = getResourceCostList(APP.infos(), (ResourceType resourceLoop) => info.resource(resourceLoop).miLaunchCost);
		data.requirements.AddRange(getResourceRequirements(APP, game, resourceCostList, ref data));
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Builds the summary for a player. It shows the HQ header, owned patents, a value breakdown,
	/// debt details and total value, then share price lines that differ between campaign and other
	/// games.
	/// </summary>
	public static void PlayerInfo(RectTransform rect, PlayerType targetPlayerType)
	{
		TooltipGeneralData data = new TooltipGeneralData();
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IInfos info = APP.infos();
		IPlayerClient targetPlayer = game.playerClient(targetPlayerType);
		string title = null;
		// Players with an HQ get a title showing their HQ levels and HQ type; others get a plain
		// title with their name.
		if (targetPlayer.getHQ() != HQType.NONE)
		{
			InfoHQ infoHQ = info.HQ(targetPlayer.getHQ());
			title = TEXT("TEXT_HUDINFO_PLAYER_HQ_LEVEL_TYPE", targetPlayer.getNameText(), targetPlayer.getHQLevels().ToText(), infoHQ.meName.ToText());
		}
		else
		{
			title = TEXT("TEXT_PLAYER_LISTING_TOOLTIP_TITLE", targetPlayer.getNameText());
		}
		data.header = title;
		// The camera hint appears only when there is an HQ to move to.
		if (targetPlayer.getHQ() != HQType.NONE)
		{
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_CLICK_TO_MOVE_CAMERA_HQ"));
		}
		StringBuilder temp = APP.PoolManager.AcquireScratchStringBuilder();
		// Each patent currently held by the target player adds its name on its own line.
		for (PatentType type = (PatentType)0; (int)type < (int)info.patentsNum(); type = (PatentType)((int)type + 1))
		{
			if (game.getPatentPlayer(type) == targetPlayerType)
			{
				InfoPatent infoPatent = info.patent(type);
				temp.AppendLineIxretec(TEXT(infoPatent.meName));
			}
		}
		// The patent block is added only if at least one patent was found.
		if (temp.Length > 0)
		{
			data.AddDescriptionLine(temp.ToString());
		}
		int hqValue = targetPlayer.calculateHQValue();
		int cash = targetPlayer.getMoney();
		int commodities = targetPlayer.calculateResourceCashValue(true);
		// Structure value is the sum of HQ, building and construction resource values.
		int structures = targetPlayer.calculateHQResourceValue() + targetPlayer.calculateBuildingResourceValue() + targetPlayer.calculateConstructionResourceValue();
		int deptValue = targetPlayer.getDebt();
		StringBuilder temp2 = APP.PoolManager.AcquireScratchStringBuilder();
		// These four values are listed in the same order they are summed into assets further down.
		temp2.AppendLineIxretec(TEXT("TEXT_HUDINFO_HQ_VALUE", Utils.makeMoney(hqValue).ToText()));
		temp2.AppendLineIxretec(TEXT("TEXT_HUDINFO_CASH_VALUE", Utils.makeMoney(cash).ToText()));
		temp2.AppendLineIxretec(TEXT("TEXT_HUDINFO_RESOURCES_VALUE", Utils.makeMoney(commodities).ToText()));
		temp2.AppendLineIxretec(TEXT("TEXT_HUDINFO_STRUCTURES_VALUE", Utils.makeMoney(structures).ToText()));
		data.AddDescriptionLine(temp2.ToString());
		// Assets, debt and bond rating lines only appear for players in debt; debt is shown as a
		// positive amount.
		if (deptValue != 0)
		{
			StringBuilder temp3 = APP.PoolManager.AcquireScratchStringBuilder();
			// Assets are HQ value plus cash plus commodities plus structures, for example 100 + 50
			// + 30 + 20 = 200.
			temp3.AppendLineIxretec(TEXT("TEXT_HUDINFO_ASSETS_VALUE", Utils.makeMoney(hqValue + cash + commodities + structures).ToText()));
			// The debt line shows the absolute value, with the handicap's debt multiplier beside
			// it.
			temp3.AppendLineIxretec(TEXT("TEXT_HUDINFO_DEBT_VALUE", Utils.makeMoney(Mathf.Abs(deptValue)).ToText(), info.handicap(targetPlayer.getHandicap()).miDebtMultiplier.ToText()));
			// Bond rating 0 is skipped, so no rating line is shown for it.
			if ((int)targetPlayer.getBondRating() != 0)
			{
				temp3.AppendLineIxretec(TEXT("TEXT_HUDINFO_BOND_RATING", info.bond(targetPlayer.getBondRating()).meName.ToText(), info.bond(targetPlayer.getBondRating()).miInterestRate.ToText()));
			}
			data.AddDescriptionLine(temp3.ToString());
		}
		// The total stock value is computed from the player's debt and is shown for indebted and
		// debt-free players alike.
		int totalStockValue = targetPlayer.calculateTotalStockValue(targetPlayer.getDebt());
		data.AddDescriptionLine(TEXT("TEXT_HUDINFO_TOTAL_VALUE", Utils.makeMoney(totalStockValue).ToText()));
		// Campaign games add corporation value and combined value; other games list the modifiers
		// behind the share price.
		if (game.isCampaign())
		{
			// The corporation is looked up in the campaign by the player's corporation type.
			int value = APP.Campaign.calculateShareValue(APP.Campaign.getCorporation(targetPlayer.getCorporation()));
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_CORPORATION_VALUE", Utils.makeMoney(value).ToText()));
			int stockPrice = targetPlayer.getSharePrice();
			int ownedPrice = targetPlayer.getStocksOwnedPrice();
			StringBuilder temp4 = APP.PoolManager.AcquireScratchStringBuilder();
			// Combined value is the game's total stock value plus the corporation value, for
			// example 400 + 600 = 1000.
			temp4.AppendLineIxretec(TEXT("TEXT_HUDINFO_COMBINED_VALUE", Utils.makeMoney(totalStockValue + value).ToText()));
			// Value per share excludes the price of stocks this player owns in others.
			temp4.AppendLineIxretec(TEXT("TEXT_HUDINFO_VALUE_PER_SHARE", Utils.getShareString(stockPrice - ownedPrice).ToText()));
			// The owned-stocks line appears only when the player holds stock in others.
			if (ownedPrice > 0)
			{
				temp4.AppendLineIxretec(TEXT("TEXT_HUDINFO_STOCKS_OWNED", Utils.getShareString(ownedPrice).ToText()));
			}
			data.AddDescriptionLine(temp4.ToString());
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_STOCK_PRICE", Utils.getShareString((targetPlayer.getSharePrice())).ToText()));
		}
		else
		{
			// Outside a campaign, the per-share line uses the base share price.
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_VALUE_PER_SHARE", Utils.getShareString(targetPlayer.getBaseSharePrice()).ToText()));
			StringBuilder shareModifiers = APP.PoolManager.AcquireScratchStringBuilder();
			int demandModifier = targetPlayer.getDemandModifier(0);
			// Zero modifiers are skipped, so only nonzero influences on the price are listed.
			if (demandModifier != 0)
			{
				shareModifiers.AppendLineIxretec(TEXT("TEXT_HUDINFO_SHARES_MODIFIER", targetPlayer.getSharesAvailable().ToText(), game.getInitialShares().ToText(), Utils.getRateString(demandModifier).ToText()));
			}
			int handicapModifier = info.handicap(targetPlayer.getHandicap()).miBaseShareModifier;
			if (handicapModifier != 0)
			{
				shareModifiers.AppendLineIxretec(TEXT("TEXT_HUDINFO_HANDICAP_MODIFIER", info.handicap(targetPlayer.getHandicap()).meName.ToText(), game.getInitialShares().ToText(), Utils.getRateString(handicapModifier).ToText()));
			}
			if (game.isGameOption(GameOptionType.SEVEN_DAYS))
			{
				// Under this game option each colony share held adds 10 to the share rate shown,
				// e.g. 3 shares show +30.
				int addValue = targetPlayer.getColonySharesOwned() * 10;
				if (addValue != 0)
				{
					shareModifiers.AppendLineIxretec(TEXT("TEXT_HUDINFO_COLONY_MODIFIER", Utils.getRateString(addValue).ToText()));
				}
			}
			// The stock price read here is the one shown on the final line.
			int stockPrice = targetPlayer.getSharePrice();
			int ownedPrice = targetPlayer.getStocksOwnedPrice();
			if (ownedPrice > 0)
			{
				// Base price here is the share price minus the owned-stocks price, for example 80
				// - 15 = 65.
				shareModifiers.AppendLineIxretec(TEXT("TEXT_HUDINFO_BASE_PRICE", Utils.getShareString(stockPrice - ownedPrice).ToText()));
				shareModifiers.AppendLineIxretec(TEXT("TEXT_HUDINFO_STOCKS_OWNED", Utils.getShareString(ownedPrice).ToText()));
			}
			// The modifiers block is added only when it has at least one line.
			if (shareModifiers.Length > 0)
			{
				data.AddDescriptionLine(shareModifiers.ToString());
			}
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_STOCK_PRICE", Utils.getShareString((stockPrice)).ToText()));
		}
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Adds the building row for an order type. GameHelpers.getBuildingTypeForOrder maps the order
	/// to a building, and a result of NONE adds nothing. The row is met when the player owns at
	/// least one such building; otherwise the blocking text from needBuildingBlockingTextKey is
	/// set, and totalCostCanAfford is left as it was.
	/// </summary>
	private static void AddOrderBuildingRequirement(TooltipCostData costData, IPlayerClient player, IInfos info, OrderType order, string needBuildingTextKey, string needBuildingBlockingTextKey)
	{
		BuildingType buildingType = GameHelpers.getBuildingTypeForOrder(order);
		if (buildingType != BuildingType.NONE)
		{
			bool hasBuilding = 0 < player.getBuildingCount(buildingType);
			// The row text uses needBuildingTextKey with the building name and carries no buy
			// cost.
			costData.requirements.Add(new TooltipCostRequirementData(hasBuilding, !hasBuilding, hasBuilding, TEXT(needBuildingTextKey, info.building(buildingType).meName.ToText()), null));
			if (!hasBuilding)
			{
				costData.SetBlockingText(TEXT(needBuildingBlockingTextKey, info.building(buildingType).meName.ToText()));
			}
		}
	}

	/// <summary>
	/// Builds the tooltip for one entry in the player's order queue, found by its miIndex. Each
	/// handled order type shows a processing or queued header, the remaining time while processing,
	/// effect text and a cancel hint.
	/// </summary>
	public static void Order(RectTransform rect, OrderType order, int orderIndex)
	{
		AppMain APP = AppMain.gApp;
		IInfos info = APP.infos();
		IPlayerClient player = APP.activePlayerClient();
		TooltipGeneralData data = new TooltipGeneralData();
		// Orders are matched by index; if none is found no tooltip is built.
		OrderInfo orderInfo = player.getOrderInfos(order).FirstOrDefault((OrderInfo currentOrderInfo) => currentOrderInfo.miIndex == orderIndex);
		if (orderInfo == null)
		{
			return;
		}
		// Order types without a case still reach BuildTooltip with an empty TooltipGeneralData.
		switch (order)
		{
		case OrderType.ESPIONAGE:
			// miData holds the order's subject as an int. This case casts it to the espionage
			// type, and the other cases cast it to their own types.
			EspionageType espionage = (EspionageType)orderInfo.miData;
			InfoEspionage espionageInfo = info.espionage(espionage);
			// An order whose remaining time still equals the full time has not started and is
			// shown as queued.
			if (orderInfo.miTime != espionageInfo.miTime)
			{
				data.header = TEXT("TEXT_HUDINFO_ESPIONAGE_PROCESSING_TITLE", espionageInfo.meName.ToText());
				// Remaining turns are divided, with integer division, by the order rate of this
				// order's building before being turned into seconds; for example, 60 turns at rate
				// 2 give the seconds for 30 turns.
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_ESPIONAGE_PROCESSING_DESCRIPTION", Utils.getSecondsFromTurns(orderInfo.miTime / player.getOrderRate(OrderType.ESPIONAGE, orderInfo.miBuildingID), APP.gameClient()).ToText()));
			}
			else
			{
				data.header = TEXT("TEXT_HUDINFO_ESPIONAGE_QUEUED_TITLE", espionageInfo.meName.ToText());
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_ESPIONAGE_QUEUED_DESCRIPTION"));
			}
			data.AddDescriptionLine(TEXT(espionageInfo.mbSurplus ? "TEXT_HUDHELP_ESPIONAGE_SURPLUS" : "TEXT_HUDHELP_ESPIONAGE_SHORTAGE", espionageInfo.meName.ToText()));
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_ESPIONAGE_CANCEL_CLICK"));
			break;
		case OrderType.LAUNCH:
		{
			ResourceType eResource = (ResourceType)orderInfo.miData;
			InfoResource infoResource = info.resource((ResourceType)orderInfo.miData);
			// Launch orders compare against the global LAUNCH_TIME rather than a per-resource time
			// to tell queued from processing.
			if (orderInfo.miTime != info.Globals.LAUNCH_TIME)
			{
				// Repeating launches get their own title wording in both the processing and the
				// queued state.
				data.header = orderInfo.mbRepeat ? TEXT("TEXT_HUDINFO_LAUNCH_RESOURCE_REPEAT_TITLE", infoResource.meName.ToText()) : TEXT("TEXT_HUDINFO_LAUNCH_RESOURCE_TITLE", infoResource.meName.ToText());
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_LAUNCH_RESOURCE_DESCRIPTION", infoResource.meName.ToText(), Utils.getSecondsFromTurns(orderInfo.miTime / APP.activePlayerClient().getOrderRate(OrderType.LAUNCH, orderInfo.miBuildingID), APP.gameClient()).ToText()));
			}
			else
			{
				data.header = orderInfo.mbRepeat ? TEXT("TEXT_HUDINFO_LAUNCH_QUEUED_REPEAT_TITLE", infoResource.meName.ToText()) : TEXT("TEXT_HUDINFO_LAUNCH_QUEUED_TITLE", infoResource.meName.ToText());
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_LAUNCH_QUEUED_DESCRIPTION"));
			}
			// The revenue line uses the player's current launch revenue for this resource.
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_LAUNCH_REVENUE", infoResource.meName.ToText(), Utils.makeMoney(player.getLaunchRevenue(eResource)).ToText()));
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_LAUNCH_CANCEL_CLICK"));
			break;
		}
		case OrderType.PATENT:
		{
			PatentType patent = (PatentType)orderInfo.miData;
			InfoPatent infoPatent = info.patent(patent);
			// A patent order whose time still equals the patent's full miTime has not started.
			if (orderInfo.miTime != infoPatent.miTime)
			{
				data.header = TEXT("TEXT_HUDINFO_ACQUIRING_PATENT_TITLE", infoPatent.meName.ToText());
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_ACQUIRING_PATENT_DESCRIPTION", infoPatent.meName.ToText(), Utils.getSecondsFromTurns(orderInfo.miTime / APP.activePlayerClient().getOrderRate(OrderType.PATENT, orderInfo.miBuildingID), APP.gameClient()).ToText()));
			}
			else
			{
				data.header = TEXT("TEXT_HUDINFO_QUEUED_PATENT_TITLE", infoPatent.meName.ToText());
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_QUEUED_PATENT_DESCRIPTION", infoPatent.meName.ToText()));
			}
			// The same effect text as the purchase tooltip is reused here.
			data.AddDescriptionLine(HUDTooltipBuilder.PatentDescription(patent));
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_PATENT_CANCEL_CLICK"));
			break;
		}
		case OrderType.RESEARCH:
		{
			TechnologyType tech = (TechnologyType)orderInfo.miData;
			InfoTechnology infoTech = info.technology(tech);
			// Counting starts at the discovered level, and the loop adds one for each queued order
			// of this technology.
			TechnologyLevelType techLevel = player.getTechnologyLevelDiscovered(tech);
			// Counts queued orders for the same technology up to and including this one, so the
			// second queued order for a tech shows the discovered level plus 2.
			foreach (OrderInfo curOrderInfo in player.getOrderInfos(order))
			{
				// Only orders with the same subject as this one raise the level.
				if (curOrderInfo.miData == orderInfo.miData)
				{
					techLevel++;
				}
				// Compared by reference so the count stops at this exact order even when another
				// has the same data.
				if ((object)curOrderInfo == (object)orderInfo)
				{
					break;
				}
			}
			// The level info found for the computed level supplies the name in both titles.
			InfoTechnologyLevel infoTechLevel = info.technologyLevel(techLevel);
			// For research, the full time is the technology's miTime.
			if (orderInfo.miTime != infoTech.miTime)
			{
				data.header = TEXT("TEXT_HUDINFO_RESEARCH_TECHNOLOGY_TITLE", infoTechLevel.meName.ToText(), infoTech.meName.ToText());
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_RESEARCH_TECHNOLOGY_DESCRIPTION", infoTechLevel.meName.ToText(), infoTech.meName.ToText(), Utils.getSecondsFromTurns(orderInfo.miTime / APP.activePlayerClient().getOrderRate(OrderType.RESEARCH, orderInfo.miBuildingID), APP.gameClient()).ToText()));
			}
			else
			{
				data.header = TEXT("TEXT_HUDINFO_QUEUED_RESEARCH_TITLE", infoTechLevel.meName.ToText(), infoTech.meName.ToText());
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_QUEUED_RESEARCH_DESCRIPTION", infoTechLevel.meName.ToText(), infoTech.meName.ToText()));
			}
			// Descriptions for the computed level are appended after the header lines rather than
			// replacing them.
			data.descriptions.AddRange(ResearchDescription(tech, techLevel));
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_RESEARCH_CANCEL_CLICK"));
			break;
		}
		}
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Builds the buy-stock tooltip, which has three views. It shows a share purchase while shares
	/// are available and Shift is not held. It shows an "own all your stock" note when the active
	/// player holds all their own initial shares. Otherwise it shows the buyout view.
	/// </summary>
	public static void BuyStock(RectTransform rect, PlayerType targetPlayerType)
	{
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IInfos info = APP.infos();
		IPlayerClient player = APP.activePlayerClient();
		IPlayerClient targetPlayer = game.playerClient(targetPlayerType);
		// Either Shift key is read when the tooltip is built, so the view reflects the key state
		// at that moment.
		bool isShiftPressed = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		TooltipCostData data = new TooltipCostData();
		// A price of -1 means no cost line is shown, used when the player already owns all of
		// their own stock.
		int price = -1;
		// Holding Shift switches to the buyout view even when shares are left to buy.
		if (targetPlayer.getSharesAvailable() > 0 && !isShiftPressed)
		{
			// Buying your own stock and buying another player's stock use different wording; both
			// state the block size SHARE_PURCHASE_SIZE.
			if (APP.getActivePlayer() == targetPlayerType)
			{
				data.title = TEXT("TEXT_HUDINFO_BUY_YOUR STOCK_TITLE");
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_BUY_YOUR STOCK_DESCRIPTION", info.Globals.SHARE_PURCHASE_SIZE.ToText()));
			}
			else
			{
				data.title = TEXT("TEXT_HUDINFO_BUY_PLAYER_STOCK_TITLE", targetPlayer.getNameText());
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_BUY_PLAYER_STOCK_DESCRIPTION", info.Globals.SHARE_PURCHASE_SIZE.ToText(), targetPlayer.getNameText()));
			}
			// The hint names the Shift key that switches to the buyout view.
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_BUYOUT_HOTKEY", KeycodeDictionary.GetKeyCodeString(KeyCode.LeftShift).ToText()));
			// The shown price is the target's current share price for one purchase.
			price = targetPlayer.getSharePrice();
		}
		else if (APP.getActivePlayer() == targetPlayerType && targetPlayer.getSharesOwned(APP.getActivePlayer()) == game.getInitialShares())
		{
			// This view keeps price at -1, so no cost is shown.
			data.title = TEXT("TEXT_HUDINFO_OWN_ALL_YOUR_STOCK_TILE");
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_OWN_ALL_YOUR_STOCK_DESCRIPTION"));
		}
		else
		{
			if (APP.getActivePlayer() == targetPlayerType)
			{
				data.title = TEXT("TEXT_HUDINFO_BUYOUT_YOURSELF_TITLE");
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_BUYOUT_YOURSELF_DESCRIPTION"));
			}
			else
			{
				data.title = TEXT("TEXT_HUDINFO_BUYOUT_PLAYER_TITLE", targetPlayer.getNameText());
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_BUYOUT_PLAYER_DESCRIPTION", targetPlayer.getNameText()));
			}
			// The buyout price is asked of the active player for the target player.
			price = player.getTotalBuyoutPrice(targetPlayerType);
		}
		// Any price of zero or more is shown, and money equal to it counts as affordable.
		if (price >= 0)
		{
			data.totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
			data.totalCostValue = Utils.makeMoney(price);
			data.totalCostCanAfford = (player.getMoney() >= price);
		}
		// A buy cooldown sets the blocking text in every view, after the price has been filled.
		if (player.isBuySharesInCooldown(targetPlayerType))
		{
			data.SetBlockingText(TEXT("TEXT_HUDINFO_WAIT_FOR_STOCK_ORDER"));
		}
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Builds the sell-stock tooltip. It shows the sale value, wording for your own or another
	/// player's stock, and blocking text when nothing is owned or a stock order cooldown is
	/// running.
	/// </summary>
	public static void SellStock(RectTransform rect, PlayerType targetPlayerType)
	{
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IInfos info = APP.infos();
		IPlayerClient player = APP.activePlayerClient();
		IPlayerClient targetPlayer = game.playerClient(targetPlayerType);
		TooltipCostData data = new TooltipCostData();

		// This title is replaced by one of the two titles that follow in every case.
		data.title = TEXT("TEXT_HUDINFO_SALE_PRICE_TITLE");
		// Sale value is assigned without a total cost title.
		data.totalCostValue = Utils.makeMoney(player.getSellSharePrice(targetPlayerType));
		if (APP.getActivePlayer() == targetPlayerType)
		{
			data.title = TEXT("TEXT_HUDINFO_SELL_YOUR_STOCK_TITLE");
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_SELL_YOUR_STOCK_DESCRIPTION", info.Globals.SHARE_PURCHASE_SIZE.ToText()));
		}
		else
		{
			data.title = TEXT("TEXT_HUDINFO_SELL_PLAYER_STOCK_TITLE", targetPlayer.getNameText());
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_SELL_PLAYER_STOCK_DESCRIPTION", info.Globals.SHARE_PURCHASE_SIZE.ToText(), targetPlayer.getNameText()));
		}
		// Holds a share count, not a price; zero or less blocks the sale.
		int ownedPrice = player.getSharesOwned(targetPlayerType);
		// Holding no shares takes priority over the cooldown message.
		if (ownedPrice <= 0)
		{
			data.SetBlockingText(TEXT("TEXT_HUDINFO_MUST_OWN_SHARES"));
			data.totalCostCanAfford = false;
		}
		else if (player.isBuySharesInCooldown(targetPlayerType))
		{
			// The cooldown sets blocking text but, unlike the no-shares case, leaves
			// totalCostCanAfford alone.
			data.SetBlockingText(TEXT("TEXT_HUDINFO_WAIT_FOR_STOCK_ORDER"));
		}
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Builds the tooltip for a player's stock line. It shows whose stock it is, a control hint,
	/// and each owner with the number of shares they hold.
	/// </summary>
	public static void StockLine(RectTransform rect, PlayerType targetPlayerType)
	{
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IInfos info = APP.infos();
		PlayerType activePlayerType = APP.getActivePlayer();
		IPlayerClient targetPlayer = game.playerClient(targetPlayerType);
		TooltipGeneralData data = new TooltipGeneralData();
		if (activePlayerType == targetPlayerType)
		{
			data.header = TEXT("TEXT_HUDINFO_YOUR_STOCK_TITLE");
		}
		else
		{
			data.header = TEXT("TEXT_HUDINFO_PLAYERS_STOCK_TITLE", targetPlayer.getNameText());
		}
		data.AddDescriptionLine(TEXT("TEXT_HUDINFO_CONTROL_PLAYER_DESCRIPTION"));
		// The query is deferred, so Count() and the foreach each walk all players again.
		IEnumerable<IPlayerClient> ownerPlayers = from loopPlayer in game.getPlayerClientAll()
		where loopPlayer.getSharesOwned(targetPlayerType) > 0
		select loopPlayer;
		// With no owners, a single line says that nobody owns this player's stock.
		if (ownerPlayers.Count() == 0)
		{
			data.AddDescriptionLine(TEXT("TEXT_HUDINFO_NO_ONE_OWNS_PLAYERS_STOCK", targetPlayer.getNameText()));
		}
		else
		{
			foreach (IPlayerClient owner in ownerPlayers)
			{
				// Shares are counted in purchase blocks, so the shown count is blocks times
				// SHARE_PURCHASE_SIZE.
				data.AddDescriptionLine(TEXT("TEXT_HUDINFO_SHARES_OWNED_BY_PLAYER", (owner.getSharesOwned(targetPlayerType) * info.Globals.SHARE_PURCHASE_SIZE).ToText(), GuiUtils.unityColorizeName(owner.getPlayer()).ToText()));
			}
		}
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Builds the black market purchase tooltip. It shows help text, notes on the timer and
	/// defense, non-blocking rows for the market timer and the bond rating, and the money total.
	/// </summary>
	public static void BlackMarketItem(RectTransform rect, BlackMarketType eBlackMarket)
	{
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		IInfos info = APP.infos();
		PlayerType activePlayer = APP.getActivePlayer();
		IPlayerClient player = game.playerClient(activePlayer);
		InfoBlackMarket blackMarket = info.blackMarket(eBlackMarket);
		SabotageType sabotageType = APP.infos().blackMarket(eBlackMarket).meSabotage;
		TooltipCostData data = new TooltipCostData();
		data.title = TEXT("TEXT_HUDINFO_PURCHASE_BLACKMARKET_ITEM", blackMarket.meName.ToText());
		data.AddDescriptionLine(TEXT(APP.infos().blackMarket(eBlackMarket).meHelptext));
		// Items with mbDelay false get a note that they have no timer.
		if (!APP.infos().blackMarket(eBlackMarket).mbDelay)
		{
			data.AddDescriptionLine(TEXT("TEXT_HUDHELP_BLACK_MARKET_NO_TIMER"));
		}
		// The sabotage info is read only when the item has a sabotage type, because a NONE type
		// short-circuits the check.
		if (sabotageType != SabotageType.NONE && APP.infos().sabotage(sabotageType).mbTriggersDefense)
		{
			data.AddDescriptionLine(TEXT("TEXT_HUDHELP_BLACK_MARKET_TRIGGERS_DEFENSE"));
		}
		int blackMarketTime = player.getBlackMarketTime();
		// While the black market timer runs, a non-blocking row shows the time until it opens.
		if (blackMarketTime > 0)
		{
			string timerRequirement = TEXT("TEXT_HUDINFO_BLACKMARKET_OPEN");
			// The remaining turns are converted to seconds for the text shown while the market is
			// closed.
			string missingTimerRequirement = TEXT("TEXT_HUDINFO_BLACKMARKET_TIME_UNTIL_OPEN", Utils.getSecondsFromTurns(blackMarketTime, game).ToText());
			bool hasTimerRequirement = false;
			bool t_CostCanAfford = true;
			bool blockPlayer = false;
			// The flags are false, true, false, the same pattern as the unmet perk row in
			// Construct. The time-until-open text is passed as an extra final argument.
			data.requirements.Add(new TooltipCostRequirementData(hasTimerRequirement, t_CostCanAfford, blockPlayer, timerRequirement, null, missingTimerRequirement));
		}
		// Sabotage items get a warning row when the player's bond rating disallows black market
		// sabotage; it does not block the purchase.
		if (APP.infos().blackMarket(eBlackMarket).meSabotage != SabotageType.NONE && APP.infos().bond(player.getBondRating()).mbNoBlackMarketSabotage)
		{
			string timerRequirement = TEXT("TEXT_HUDINFO_BLACKMARKET_BOND_RATING", APP.infos().bond(player.getBondRating()).meName.ToText());
			bool hasTimerRequirement = false;
			bool t_CostCanAfford = true;
			bool blockPlayer = false;
			// Same flag pattern as the timer row, but with no extra text.
			data.requirements.Add(new TooltipCostRequirementData(hasTimerRequirement, t_CostCanAfford, blockPlayer, timerRequirement, null));
		}
		// The price is read for the active player.
		int price = player.getBlackMarketCost(eBlackMarket);
		string cost = Utils.makeMoney(price);
		data.totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
		data.totalCostValue = cost;
		// The flag is only cleared here, never set, so it changes only when money falls short.
		if (player.getMoney() < price)
		{
			data.totalCostCanAfford = false;
		}
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Shows the minimize instructions while the auction panel is not minimized, and the full
	/// auction status once it is.
	/// </summary>
	public static void AuctionMinimized(RectTransform rect)
	{
		if (!AppMain.gApp.HUDDirector.mainGameScreen.minimizeAuction)
		{
			// The general tooltip is created with a null header and the instructions as its text.
			TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_HUDINFO_AUCTION_MINIMIZE_INSTRUCTIONS")));
		}
		else
		{
			AuctionMinimizedWhenSmall(rect);
		}
	}

	/// <summary>
	/// Builds the status tooltip for a minimized auction. It shows the header and description for
	/// the auction type, then the time left, the high bidder and the high bid in one block.
	/// </summary>
	private static void AuctionMinimizedWhenSmall(RectTransform rect)
	{
		TooltipGeneralData data = new TooltipGeneralData();
		AppMain APP = AppMain.gApp;
		IGameClient game = APP.gameClient();
		AuctionType type = game.getAuction();
		// auctionData is the auction's subject as an int, read according to its type in
		// GetAuctionMinimizedInfo.
		int auctionData = game.getAuctionData();
		string header;
		string description;
		// The header and description come back together through out parameters, based on the
		// current auction's type and data.
		GetAuctionMinimizedInfo(APP.infos(), type, auctionData, out header, out description);
		data.header = header;
		data.AddDescriptionLine(TEXT("TEXT_HUDINFO_AUCTION_MAXIMIZE_INSTRUCTIONS"));
		StringBuilder auctionStatus = APP.PoolManager.AcquireScratchStringBuilder();
		// Unlike the other times in this class, the auction time is passed without
		// getSecondsFromTurns.
		auctionStatus.AppendLineIxretec(TEXT("TEXT_HUDINFO_AUCTION_MINIMIZED_TIME_REMAINING", game.getAuctionTime().ToText()));
		string highBidderText = string.Empty;
		PlayerType highBidderPlayer = game.getAuctionLeader();
		// With no leader, the no-bids text is shown instead of a bidder.
		if (highBidderPlayer != PlayerType.NONE)
		{
			// The sabotage high bidder is hidden from players on other teams.
			if (type == AuctionType.SABOTAGE && game.playerClient(highBidderPlayer).getTeam() != APP.getActiveTeam())
			{
				highBidderText = TEXT("TEXT_HUDINFO_AUCTION_HIGH_BIDDER_UNDISCLOSED");
			}
			else
			{
				highBidderText = TEXT("TEXT_HUDINFO_AUCTION_HIGH_BIDDER", GuiUtils.unityColorizeName(highBidderPlayer).ToText());
			}
		}
		else
		{
			highBidderText = TEXT("TEXT_HUDINFO_NO_BIDS");
		}
		auctionStatus.AppendLineIxretec(highBidderText);
		// The high bid line is shown even when nobody has bid.
		auctionStatus.AppendLineIxretec(TEXT("TEXT_HUDINFO_AUCTION_HIGH_BID", Utils.makeMoney(game.getAuctionBid()).ToText()));
		data.AddDescriptionLine(auctionStatus.ToString());
		data.AddDescriptionLine(description);
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// Sets the header by auction type, casting auctionData to the patent, perk or sabotage type it
	/// names; claim and tile auctions use fixed titles.
	/// </summary>
	private static void GetAuctionMinimizedInfo(IInfos info, AuctionType auctionType, int auctionData, out string header, out string description)
	{
		header = string.Empty;
		// The description is filled for every auction type; types not handled below keep an empty
		// header.
		description = HUDHelpText.BuildAuctionDescription(auctionType, auctionData);
		switch (auctionType)
		{
		case AuctionType.CLAIM:
			header = TEXT("TEXT_HUDINFO_CLAIM_AUCTION_TITLE");
			break;
		case AuctionType.PATENT:
			InfoPatent infoPatent = info.patent((PatentType)auctionData);
			header = TEXT("TEXT_HUDINFO_PATENT_AUCTION", infoPatent.meName.ToText());
            break;
		case AuctionType.PERK:
			InfoPerk infoPerk = info.perk((PerkType)auctionData);
			header = TEXT("TEXT_HUDINFO_PERK_AUCTION_TITLE", infoPerk.meName.ToText());
			break;
		case AuctionType.SABOTAGE:
			InfoSabotage infoSabotage = info.sabotage((SabotageType)auctionData);
			// Sabotage headers also show the item's miCount.
			header = TEXT("TEXT_HUDINFO_SABOTAGE_AUCTION", infoSabotage.meName.ToText(), infoSabotage.miCount.ToText());
			break;
		case AuctionType.TILE:
			header = TEXT("TEXT_HUDINFO_PLOT_AUCTION_TITLE");
			break;
		}
	}

	/// <summary>
	/// Builds a header-only tooltip giving the seconds until the next auction.
	/// </summary>
	public static void UpcomingAuction(RectTransform rect)
	{
		TooltipGeneralData data = new TooltipGeneralData();
		data.header = TEXT("TEXT_HUDINFO_AUCTION_UPCOMING_AUCTION", Utils.GetSecondsUntilAuction(AppMain.gApp.gameClient()).ToText());
		TooltipControl.instance.BuildTooltip(rect, data);
	}

	/// <summary>
	/// func is called once for each resource. For example, three resources whose costs from func
	/// are 0, 20 and 5 give [0, 20, 5].
	/// </summary>
	public static int[] getResourceCostList(IInfos info, Func<ResourceType, int> func)
	{
		// Produces one cost per resource in the order of info.resources(), so
		// getResourceRequirements can index it by miType.
		return info.resources().Select((InfoResource resourceInfo) => func(resourceInfo.meType)).ToArray();
	}

	/// <summary>
	/// Builds one resource row. Without auto-buy, the row compares the capped stockpile with the
	/// need and marks a shortfall as partial. With auto-buy, it asks the player for the money
	/// needed to buy the missing units and shows that amount as the buy cost.
	/// </summary>
	public static TooltipCostRequirementData getResourceRequirement(AppMain APP, IGameClient game, IPlayerClient player, ResourceType resource, int resourceNumNeeded, ref bool totalCostNotAfford, ref string blockingText)
	{
		bool isWholly = false;
		bool isPartial = false;
		bool costAffordable = true;
		int resourceNumInStorage;
		string buyCost = null;
		// isPartial is set only in this branch, so in auto-buy mode it stays false even when units
		// must be bought.
		if (APP.infos().rulesSet(game.getRulesSet()).mbNoAutoBuy)
		{
			// Without auto-buy, the shown stock is capped at the need, so a stockpile of 50
			// against a need of 30 reads "30/30" and not "50/30".
			resourceNumInStorage = Mathf.Min(resourceNumNeeded, player.getWholeResourceStockpile(resource, true));
			isWholly = resourceNumInStorage >= resourceNumNeeded;
			isPartial = !isWholly;
		}
		else
		{
			// A positive difference is the money needed to buy the missing units; zero or less
			// means the stockpile already covers the need.
			int difference = player.getNeededResourceCost(resource, resourceNumNeeded);
			// isWholly is true exactly when no money is needed, for example with a difference of 0
			// or -5.
			isWholly = 0 >= difference;
			if (difference > 0)
			{
				// The buy cost text appears on the row only when there is something to buy.
				buyCost = Utils.makeMoney(difference);
				resourceNumInStorage = player.getWholeResourceStockpile(resource, true);
				
                // In auto-buy mode a shortfall row is shown as affordable only if the running
                // total-cost flag is still true, so a cost already out of reach marks every
                // resource that must be bought as unaffordable too.
                costAffordable = totalCostNotAfford;
			}
			else
			{
				// When nothing needs buying, the row shows the need against itself, since the real
				// stockpile is at least that large.
				resourceNumInStorage = resourceNumNeeded;
			}
		}
		// With auto-buy, a need of 30, a difference of 120 and a stockpile of 10 give a "10/30"
		// row with a buy cost made from 120 and affordability taken from the caller's flag.
		// Without auto-buy, a stockpile of 10 gives "10/30", marked partial and affordable.
		return new TooltipCostRequirementData(isWholly, isPartial, costAffordable, GuiUtils.resourceUnityIconAndText(resource), TEXT("TEXT_HUDINFO_RESOURCE_RATE", Utils.addCommas(resourceNumInStorage).ToText(), Utils.addCommas(resourceNumNeeded).ToText()), buyCost);
	}

	/// <summary>
	/// Turns a cost array from getResourceCostList into rows, in the order of info.resources(),
	/// skipping costs of zero or less, and applies each row's blocking text to data. Upgrade
	/// assigns the result, while the other callers append it after their own rows.
	/// </summary>
	public static List<TooltipCostRequirementData> getResourceRequirements(AppMain APP, IGameClient game, int[] resources, ref TooltipCostData data)
	{
		// A fresh list is returned, so the caller decides whether it replaces or extends
		// data.requirements.
		List<TooltipCostRequirementData> list = new List<TooltipCostRequirementData>();
		foreach (InfoResource resourceInfo in APP.infos().resources())
		{
			// The cost array is indexed by resource type, matching the order built by
			// getResourceCostList; resources with a cost of zero or less get no row.
			if (0 < resources[resourceInfo.miType])
			{
				string blockingText = string.Empty;
				// The ref argument lets each resource row read the affordability flag accumulated
				// so far; the blocking text is then applied per resource, so with several
				// resources the last one set wins.
				list.Add(getResourceRequirement(APP, game, APP.activePlayerClient(), resourceInfo.meType, resources[resourceInfo.miType], ref data.totalCostCanAfford, ref blockingText));
				data.SetBlockingText(blockingText);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns markup for the HQ upgrade: claims at the next level, claims at each later level,
	/// then life-support changes at the next level. Returns null for a null or maxed HQ.
	/// </summary>
	public static string UpgradeDescription(AppMain APP, IHQClient hq)
	{
		string description = null;
		if (hq == null)
		{
			return description;
		}
		if (hq.isMaxUpgrade())
		{
			return description;
		}
		// description starts as null, and C# string concatenation treats null as empty, so this
		// line yields just the claim text.
		description += TEXT("TEXT_HUDHELP_UPGRADE_NEW_CLAIMS", hq.getUpgradeClaims(hq.getLevel() + 1).ToText());
		// Lists claims for each later level from two levels up, since the next level is already
		// given above.
		for (HQLevelType hqLoopLevel = hq.getLevel() + 2; hqLoopLevel < APP.infos().HQLevelsNum(); hqLoopLevel++)
		{
			description += TEXT("TEXT_HUDHELP_UPGRADE_LEVEL_CLAIMS", APP.infos().HQLevel(hqLoopLevel).meName.ToText(), hq.getUpgradeClaims(hqLoopLevel).ToText());
		}
		List<ResourceType> addedResource = new List<ResourceType>();
		List<int> addedResourceValue = new List<int>();
		// Each resource's life support at the next level is compared with its current value.
		for (ResourceType info = (ResourceType)0; info < APP.infos().resourcesNum(); info++)
		{
			int nextLifeSupport = hq.lifeSupport(info, hq.getLevel() + 1);
			// Only resources that the next level supports are compared; a change to zero support
			// is not listed.
			if (nextLifeSupport != 0)
			{
				// For example, current support 2 and next 3 give +1, which is listed; equal values
				// give 0 and are skipped.
				int lifeSupportChange = nextLifeSupport - hq.lifeSupport(info);
				if (lifeSupportChange != 0)
				{
					addedResource.Add(info);
					addedResourceValue.Add(lifeSupportChange);
				}
			}
		}
		if (addedResource.Count > 0)
		{
			// A line break separates the claims text from the life-support section.
			description = Utils.addNewLineBR(description);
			description += TEXT("TEXT_HUDHELP_UPGRADE_LIFE_SUPPORT");
			for (int i = 0; i < addedResource.Count; i++)
			{
				ResourceType type = addedResource[i];
				// Each resource line pairs the signed change from getRateString with the small
				// resource icon and name.
				description = Utils.addLineToListBR(description, Utils.getRateString(addedResourceValue[i]) + " " + GuiUtils.resourceIconAndText(type, GuiUtils.IconSize.SMALL));
			}
		}
		return description;
	}

	/// <summary>
	/// Collects construction description entries in this order: class help text, patent holders for
	/// classes with no order type, entertainment profit, then yield estimates unless the building
	/// is special.
	/// </summary>
	public static List<TooltipDataBase> ConstructionDescriptions(AppMain APP, BuildingType building, int perkCount)
	{
		List<TooltipDataBase> list = new List<TooltipDataBase>();
		InfoBuilding infoBuilding = APP.infos().building(building);
		// Classes without help text add nothing here.
		if (APP.infos().buildingClass(infoBuilding.meClass).meHelptext != TextType.NONE)
		{
			list.Add(APP.PoolManager.AcquireTooltipDescTextData(TEXT(APP.infos().buildingClass(infoBuilding.meClass).meHelptext)));
		}
		// Buildings whose class has no order type list every patent held by anyone, worded as
		// available when the active player may still get one owned by another.
		if ((int)APP.infos().buildingClass(infoBuilding.meClass).meOrderType == 0)
		{
			StringBuilder temp = APP.PoolManager.AcquireScratchStringBuilder();
			for (PatentType patentType = (PatentType)0; (int)patentType < (int)APP.infos().patentsNum(); patentType = (PatentType)((int)patentType + 1))
			{
				PlayerType group = APP.gameClient().getPatentPlayer(patentType);
				if (group != PlayerType.NONE)
				{
					// Each held patent gets one line. The "available" wording is used only when
					// the active player can get the patent and someone else holds it.
					temp.AppendLineIxretec(TEXT((APP.activePlayerClient().isPatentAvailable(patentType) && group != APP.getActivePlayer()) ? "TEXT_HUDHELP_CONSTRUCT_BUILDING_PATENT_AVAILABLE" : "TEXT_HUDHELP_CONSTRUCT_BUILDING_PATENT", APP.infos().patent(patentType).meName.ToText(), GuiUtils.unityColorizeName(group).ToText()));
				}
			}
			list.Add(APP.PoolManager.AcquireTooltipDescTextData(temp.ToString()));
		}
		// Entertainment buildings show the profit that entertainmentProfit gives for the active
		// player.
		if (infoBuilding.miEntertainment > 0)
		{
			list.Add(APP.PoolManager.AcquireTooltipDescTextData(TEXT("TEXT_HUDHELP_CONSTRUCT_BUILDING_ENTERTAINMENT", infoBuilding.meName.ToText(), Utils.makeMoney(APP.gameClient().entertainmentProfit(building, infoBuilding.miEntertainment, null, APP.getActivePlayer(), false, true)).ToText())));
		}
		// Buildings that Utils.isBuildingSpecial reports as special get no yield section.
		if (!Utils.isBuildingSpecial(building))
		{
			list.AddRange(constructionYieldDescriptions(building, perkCount));
		}
		return list;
	}

	/// <summary>
	/// Estimates a building's yields: a geothermal note, mined deposits, a yield table of input,
	/// output and mining rates, then revenue and power lines when a game is running. With a null
	/// game, it takes the handicap from the campaign.
	/// </summary>
	public static List<TooltipDataBase> constructionYieldDescriptions(BuildingType building, int perkCount)
	{
		List<TooltipDataBase> list = new List<TooltipDataBase>();
		AppMain APP = AppMain.gApp;
		IInfos info = APP.infos();
		InfoBuilding infoBuilding = info.building(building);
		IGameClient game = APP.gameClient();
		IPlayerClient player = APP.activePlayerClient();
		if (infoBuilding.mbGeothermal)
		{
			list.Add(APP.PoolManager.AcquireTooltipDescTextData(TEXT("TEXT_HUDHELP_BUILDING_CONSTRUCT_GEOTHERMAL")));
		}
		// A null game means the tooltip is built outside a match, so handicap comes from the
		// campaign and campaign rules apply.
		List<bool> gameOptions = (game != null) ? game.getGameOptions() : null;
		HandicapType handicap = HandicapType.NONE;
		bool isCampaign = false;
		if (game != null)
		{
			handicap = player.getHandicap();
			isCampaign = game.isCampaign();
		}
		else
		{
			handicap = APP.Campaign.getHandicap();
			isCampaign = true;
		}
		// Each yield list holds pairs of rate text and resource name text, passed to
		// TooltipCostDescYieldData.
		List<string> depositNames = new List<string>();
		List<Pair<string, string>> miningYields = new List<Pair<string, string>>();
		List<Pair<string, string>> outputYields = new List<Pair<string, string>>();
		List<Pair<string, string>> inputYields = new List<Pair<string, string>>();
		// Yields are estimated for the richest resource level, the last one in the table.
		ResourceLevelType resourceLevel = (ResourceLevelType)(APP.infos().resourceLevelsNum() - 1);
		foreach (InfoResource resourceInfo in APP.infos().resources())
		{
			// Mining is estimated at the richest resource level, using the building's base mining
			// value for this resource.
			int mining = GameClient.resourceMining(game, info, gameOptions, handicap, isCampaign, perkCount, building, resourceInfo.meType, resourceLevel, APP.getActivePlayer(), infoBuilding.maiResourceMining[resourceInfo.miType], 0, false);
			if (mining != 0)
			{
				depositNames.Add(TEXT("TEXT_HUDHELP_CONSTRUCT_RESOURCE_DEPOSIT", resourceInfo.meName.ToText()));
				// Without perks the mining rate is left blank and only the resource name is shown.
				if (perkCount != 0)
				{
					miningYields.Add(new Pair<string, string>(TEXT("TEXT_RESOURCE_RATE", Utils.getRateString(mining).ToText()), TEXT("TEXT_RESOURCE_NAME", GuiUtils.resourceUnityIconAndText(resourceInfo.meType).ToText())));
				}
				else
				{
					miningYields.Add(new Pair<string, string>(string.Empty, TEXT("TEXT_RESOURCE_NAME", GuiUtils.resourceUnityIconAndText(resourceInfo.meType).ToText())));
				}
			}
			// Inputs are listed for each resource the building's input table marks as nonzero,
			// using the same campaign and perk settings as the other yields.
			if (infoBuilding.maiResourceInput[resourceInfo.miType] != 0)
			{
				// Input is negated so consumption reads as a negative rate.
				inputYields.Add(new Pair<string, string>(TEXT("TEXT_RESOURCE_RATE", Utils.getRateString(-GameClient.resourceInput(info, building, resourceInfo.meType, null, isCampaign, perkCount, false)).ToText()), TEXT("TEXT_RESOURCE_NAME", GuiUtils.resourceUnityIconAndText(resourceInfo.meType).ToText())));
			}
			// Output is computed per resource with the same settings, and only nonzero output gets
			// a row.
			int output = GameClient.resourceOutput(game, info, gameOptions, handicap, isCampaign, perkCount, building, resourceInfo.meType, null, APP.getActivePlayer(), 0, false);
			if (output != 0)
			{
				outputYields.Add(new Pair<string, string>(TEXT("TEXT_RESOURCE_RATE", Utils.getRateString(output).ToText()), TEXT("TEXT_RESOURCE_NAME", GuiUtils.resourceUnityIconAndText(resourceInfo.meType).ToText())));
			}
		}
		// The deposit line joins every mined resource name with GuiUtils.buildCommaOrList.
		if (depositNames.Count > 0)
		{
			list.Add(APP.PoolManager.AcquireTooltipDescTextData(TEXT("TEXT_HUDHELP_CONSTRUCT_RESOURCE_MINES", GuiUtils.buildCommaOrList(depositNames).ToText())));
		}
		// The yield table entry is added even when all three lists are empty.
		list.Add(new TooltipCostDescYieldData(inputYields, outputYields, miningYields));
		// Revenue and power lines need a running game and its market, so they are skipped outside
		// a match.
		if (APP.gameClient() != null)
		{
			StringBuilder temp = APP.PoolManager.AcquireScratchStringBuilder();
			// Per-resource revenue lines are only for buildings that mine something.
			if (Utils.isBuildingMiningAny(building))
			{
				foreach (InfoResource info_resource in info.resources())
				{
					// Here the mining level comes from the running game, at the richest resource
					// level.
					int value = game.resourceMiningLevel(building, info_resource.meType, resourceLevel, APP.getActivePlayer(), infoBuilding.maiResourceMining[info_resource.miType], 0, false);
					if (value > 0)
					{
						// Mining level times whole price, divided by 1000; e.g. 2500 at a price of
						// 40 gives 100.
						int resourceRevenue = value * game.marketClient().getWholePrice(info_resource.meType) / 1000;
						// The level name in this text is the same richest level used for the
						// estimate.
						string revenueText = TEXT("TEXT_HUDHELP_CONSTRUCT_RESOURCE_RESOURCE_REVENUE", info.resourceLevel((ResourceLevelType)(APP.infos().resourceLevelsNum() - 1)).meName.ToText(), info_resource.meName.ToText(), resourceRevenue.ToText());
						temp.AppendLineIxretec(revenueText);
					}
				}
			}
			if (Utils.isBuildingOutputAny(building))
			{
				// The two revenue calls differ only in their last argument; the second is used as
				// the base, and the difference between them shows whether any bonus applies.
				int revenue = game.calculateRevenue(building, null, APP.getActivePlayer(), 0, false, true, 0, 0, false);
				int baseRevenue = game.calculateRevenue(building, null, APP.getActivePlayer(), 0, false, true, 0, 0, true);
				int revenueDifference = revenue - baseRevenue;
				// Net revenue is shown when either the base revenue or the bonus over it is
				// nonzero.
				if (baseRevenue != 0 || revenueDifference != 0)
				{
					// The full revenue is shown with sign and currency.
					temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_CONSTRUCT_RESOURCE_NET_REVENUE", revenue.ToText(NumberFormatOptions.SHOW_SIGN_AND_CURRENCY)));
				}
			}
			// Power consumption is read for the active player.
			int powerConsumption = APP.gameClient().powerConsumption(building, null, APP.getActivePlayer());
			// No power line is shown when the player has no energy resource.
			if (powerConsumption > 0 && player.getEnergyResource() != ResourceType.NONE)
			{
				// Power cost uses the same /1000 scale and is negated to read as an expense, e.g.
				// 500 at price 20 gives -10.
				int powerCost = -(powerConsumption * APP.gameClient().marketClient().getWholePrice(APP.activePlayerClient().getEnergyResource())) / 1000;
				temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_CONSTRUCT_RESOURCE_POWER", powerCost.ToText(NumberFormatOptions.SHOW_CURRENCY), info.resource(APP.activePlayerClient().getEnergyResource()).meName.ToText()));
			}
			// The revenue and power block is added only when it holds at least one line.
			if (temp.Length > 0)
			{
				list.Add(APP.PoolManager.AcquireTooltipDescTextData(temp.ToString()));
			}
		}
		return list;
	}

	/// <summary>
	/// Builds patent effect text, one line per nonzero value or set flag, in a fixed order. The
	/// order is debt cut, entertainment profit, power consumption, HQ power production, HQ sabotage
	/// damage, recycling, adjacent mining, teleportation and free resource. Per-resource capacity,
	/// stockpile, alternate fuel and alternate power follow.
	/// </summary>
	public static string PatentDescription(PatentType patent)
	{
		AppMain APP = AppMain.gApp;
		StringBuilder temp = APP.PoolManager.AcquireScratchStringBuilder();
		InfoPatent infoPatent = APP.infos().patent(patent);
		int dcValue = infoPatent.miDebtCut;
		if (dcValue != 0)
		{
			temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_DEBT_CUT", dcValue.ToText()));
		}
		int entModifier = infoPatent.miEntertainmentModifier;
		if (entModifier != 0)
		{
			// The profit line names every building with positive entertainment in the info table,
			// not only buildings the player owns.
			List<string> buildingsText = (from buildingInfo in APP.infos().buildings()
			where buildingInfo.miEntertainment > 0
			select TEXT(buildingInfo.meName)).ToList();
			// The modifier is shown with its sign, for example +10.
			temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_PROFIT_FROM", entModifier.ToText(NumberFormatOptions.SHOW_SIGN), GuiUtils.buildCommaAndList(buildingsText).ToText()));
		}
		int powerModifier = infoPatent.miPowerConsumptionModifier;
		if (powerModifier != 0)
		{
			temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_POWER_CONSUMPTION", powerModifier.ToText(NumberFormatOptions.SHOW_SIGN)));
		}
		int powerProductionModifier = infoPatent.miConnectedHQPowerProductionModifier;
		if (powerProductionModifier != 0)
		{
			temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_POWER_PRODUCTION", powerProductionModifier.ToText(NumberFormatOptions.SHOW_SIGN)));
		}
		int hqSabotageDamageModifier = infoPatent.miAdjacentHQSabotageModifier;
		if (hqSabotageDamageModifier != 0)
		{
			temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_SABOTAGE_DAMAGE", hqSabotageDamageModifier.ToText(NumberFormatOptions.SHOW_SIGN)));
		}
		if (infoPatent.mbRecycleScrap)
		{
			temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_RECYCLING"));
		}
		if (infoPatent.mbAdjacentMining)
		{
			temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_ADJACENT_MINING"));
		}
		if (infoPatent.mbTeleportation)
		{
			temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_TELEPORTATION"));
		}
		ResourceType buildingFreeResource = infoPatent.meBuildingFreeResource;
		if (buildingFreeResource != ResourceType.NONE)
		{
			// The free resource is named from its info entry.
			temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_FREE_RESOURCE", APP.infos().resource(buildingFreeResource).meName.ToText()));
		}
		// These four loops walk resources by number and index the patent's per-resource arrays
		// directly.
		for (ResourceType resourceType = (ResourceType)0; (int)resourceType < (int)APP.infos().resourcesNum(); resourceType++)
		{
			int maxStockpile = infoPatent.maiResourceCapacity[(int)resourceType];
			if (maxStockpile != 0)
			{
				temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_RESOURCE_CAPACITY", maxStockpile.ToText(NumberFormatOptions.SHOW_SIGN), APP.infos().resource(resourceType).meName.ToText()));
			}
		}
		for (ResourceType resourceType = (ResourceType)0; (int)resourceType < (int)APP.infos().resourcesNum(); resourceType++)
		{
			int initialStockpile = infoPatent.maiResourceStockpile[(int)resourceType];
			if (initialStockpile != 0)
			{
				temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_RESOURCE_STOCKPILE", initialStockpile.ToText(NumberFormatOptions.SHOW_SIGN), APP.infos().resource(resourceType).meName.ToText()));
			}
		}
		for (ResourceType resourceType = (ResourceType)0; (int)resourceType < (int)APP.infos().resourcesNum(); resourceType++)
		{
			if (infoPatent.mabAlternateGasResource[(int)resourceType])
			{
				temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_ALTERNATE_FUEL", APP.infos().resource(resourceType).meName.ToText()));
			}
		}
		for (ResourceType resourceType = (ResourceType)0; (int)resourceType < (int)APP.infos().resourcesNum(); resourceType++)
		{
			if (infoPatent.mabAlternatePowerResource[(int)resourceType])
			{
				temp.AppendLineIxretec(TEXT("TEXT_HUDHELP_PATENT_ALTERNATE_POWER", APP.infos().resource(resourceType).meName.ToText()));
			}
		}
		return temp.ToString();
	}

	/// <summary>
	/// Lists one bonus line for each resource the technology boosts, using the level's modifier,
	/// followed by the research time.
	/// </summary>
	public static List<TooltipDataBase> ResearchDescription(TechnologyType tech, TechnologyLevelType techLevel)
	{
		List<TooltipDataBase> list = new List<TooltipDataBase>();
		AppMain APP = AppMain.gApp;
		IInfos info = APP.infos();
		InfoTechnology infoTechnology = info.technology(tech);
		InfoTechnologyLevel infoTechnologyLevel = info.technologyLevel(techLevel);
		foreach (InfoResource resourceInfo in info.resources())
		{
			if (infoTechnology.mabResouceProduction[resourceInfo.miType])
			{
				// Every line uses the level's single modifier, so all boosted resources show the
				// same number.
				GuiUtils.TooltipDescAdd(list, TEXT("TEXT_HUDHELP_RESEARCH_BONUS", resourceInfo.meName.ToText(), infoTechnologyLevel.miModifier.ToText()));
			}
		}
		// Research time is divided by the order rate; a rate of zero would throw a division by
		// zero.
		GuiUtils.TooltipDescAdd(list, TEXT("TEXT_HUDHELP_RESEARCH_TIME", Utils.getSecondsFromTurns((infoTechnology.miTime) / APP.activePlayerClient().getOrderRate(OrderType.RESEARCH), APP.gameClient()).ToText()));
		return list;
	}
}
