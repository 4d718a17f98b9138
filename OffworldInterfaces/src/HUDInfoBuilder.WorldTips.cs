/*
 * Builds the data behind a world tooltip for a tile's building, in four variants: a normal
 * building, a special building, a construction site and a destroyed site. Each variant starts from
 * the same null strings and empty lists, fills the name and icon through helper methods, and then
 * assembles a UIWorldTipInfo. The normal, construction and destroyed variants call
 * buildWorldTipResourceInfo, which walks every resource type to produce input rows, output rows,
 * bonus lines, stockpile lines and revenue, power and gas lines. The special variant lists queued
 * orders instead and computes the revenue, power and gas lines itself. A BuildingDisabledType
 * value is set per variant, or passed by ref to buildWorldTipBuildingStatus, and then decides the
 * "inactive" or "halted" labels on every resource row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;

public partial class HUDInfoBuilder: TextHelpers
{
	/// <summary>
	/// Fills the tooltip rows for one building type on one tile. iBuildingID may be -1 when there
	/// is no live building, and then the owner is read from the tile. aBuildingBonuses is appended
	/// to, not replaced, so lines the caller added earlier stay in front. bHasBonuses is never
	/// reset inside the resource loop. Once any bonus is found, every later output amount in the
	/// loop is wrapped as positive.
	/// </summary>
	private void buildWorldTipResourceInfo(OffworldInterfaces.BuildingType eBuilding, int iBuildingID, OffworldInterfaces.ITileClient tile, BuildingDisabledType eDisable, ref List<string> aBuildingBonuses, out List<UIWorldTipResourceInfo> aInResources, out List<UIWorldTipResourceInfo> aOutResources, out List<string> aOutput, out string power, out List<ResourceType> aUnusedResources)
	{
		// Out parameters must all be assigned before return. Each starts empty, and power stays
		// null unless a resource is the owner's energy resource with positive consumption.
		aInResources = new List<UIWorldTipResourceInfo>();
		aOutResources = new List<UIWorldTipResourceInfo>();
		aUnusedResources = new List<ResourceType>();
		aOutput = new List<string>();
		power = null;

		InfoBuilding zBuilding = mInfo.building(eBuilding);

		OffworldInterfaces.IBuildingClient zBuildingClient = null;

		// With -1, zBuildingClient stays null, so showBuildingResources is false and every
		// stockpile access below is skipped.
		if (iBuildingID != -1)
		{
			zBuildingClient = mGame.buildingClient(iBuildingID);
		}

		OffworldInterfaces.PlayerType owner = zBuildingClient != null ? zBuildingClient.getOwner() : tile.getOwner();

		OffworldInterfaces.IPlayerClient playerClient = mGame.playerClient(owner);

		// Stockpile progress and stockpile lines appear only when a live building exists and the
		// tile shows its correct building to the active team. The && keeps zBuildingClient from
		// being read while null.
		bool showBuildingResources = (zBuildingClient != null && tile.showCorrectBuilding(APP.getActiveTeam()));

		bool bHasBonuses = false;

		// The connection count is computed once and reused by the mining, output, revenue and gas
		// calls, so all the numbers in the tip agree.
		int connections = tile.countConnections(eBuilding, owner, false, false, APP.getActiveTeam());
		if (connections > 0)
		{
			// Subtracting 100 turns the returned value into an offset. For example, 115 gives a
			// +15 line, while a result of exactly 100 adds nothing.
			int bonusModifier = mGame.getConnectionModifier(connections)-100;
			if (bonusModifier != 0)
			{
				aBuildingBonuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_BONUS_DUE_TO_ADJACENCY", bonusModifier.ToText()), GuiUtils.SpanClassType.POSITIVE));
				bHasBonuses = true;
			}
		}

		OffworldInterfaces.EventStateType state = mGame.getEventStateActive();
		if (state != OffworldInterfaces.EventStateType.NONE)
		{
			// The active event's modifier is looked up by the building's class, so every building
			// of that class gets the same line.
			int bonusModifier = mInfo.eventState(state).maiBuildingClassModifier[(int)mInfo.building(eBuilding).meClass];
			
			if (bonusModifier != 0)
			{
				// Both branches use the POSITIVE span class; only the text key changes with the
				// sign.
				if(bonusModifier>0)
					aBuildingBonuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_BONUS_POSITIVE_DUE_TO", bonusModifier.ToText(), mInfo.eventState(state).meName.ToText()), GuiUtils.SpanClassType.POSITIVE));
				else
					aBuildingBonuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_BONUS_DUE_TO", bonusModifier.ToText(), mInfo.eventState(state).meName.ToText()), GuiUtils.SpanClassType.POSITIVE));

				bHasBonuses = true;
			}
		}

		// Walks the resource types by index from 0 up to resourcesNum, and handles mining, input
		// and output for each in that order.
		for (OffworldInterfaces.ResourceType i = 0; i < mInfo.resourcesNum(); i++)
		{
			// The actual level ignores adjacent mining and decides whether the deposit counts as
			// unused. The potential level includes the player's adjacent mining and supplies the
			// icon and level name.
			OffworldInterfaces.ResourceLevelType eActualLevel = tile.getResourceLevel(i, false);
			OffworldInterfaces.ResourceLevelType ePotentialLevel = tile.getResourceLevel(i, playerClient.isAdjacentMining());

			bool bUnused = false;

			// A resource present on the tile is marked unused for now. Only nonzero mining or an
			// ignored input clears the mark below.
			if (eActualLevel > 0)
			{
				bUnused = true;
			}

			// Only the player's energy resource carries a power consumption; every other resource
			// gets 0 here.
			int power_ = playerClient.getEnergyResource() == i ? mGame.powerConsumption(eBuilding, tile, owner) : 0;

			int productionTile = mGame.resourceMiningTile(eBuilding, i, tile, owner, mInfo.building(eBuilding).maiResourceMining[(int)i], connections, false);

			int getInput = mGame.resourceInput(eBuilding, i, tile, owner, false);
			int getOutput = mGame.resourceOutput(eBuilding, i, tile, owner, connections, false);

			// power is overwritten on each matching pass and shows the rate negated, as a cost.
			if(power_ > 0)
			{
				power = GuiUtils.buildSpan(GuiUtils.getHTMLIcon(i, GuiUtils.IconSize.SMALL) + Utils.getRateString(-power_), GuiUtils.SpanClassType.NEGATIVE);
			}

			if (productionTile != 0)
			{
				bUnused = false;

				string sProgress = null;

				if (showBuildingResources)
				{
					// Percent of one shipment held in stock, capped at 100. For example, a
					// stockpile of 30 with a shipment of 40 gives "75".
					sProgress = Math.Min(100* zBuildingClient.getWholeResourceStockpile(i) / mInfo.resource(i).miShipment, 100).ToString();
				}

				string sStatus = null;
				// NONE adds the research bonus line, DISABLED labels the row "inactive" and
				// RESOURCE_BLOCK labels it "halted". Any other value leaves the status null.
				switch (eDisable)
				{
				case BuildingDisabledType.NONE:
					int bonus = playerClient.getResourceProductionModifier(i);
					if (bonus != 0)
					{
						aBuildingBonuses.Add(TEXT("TEXT_HUDINFO_BONUS_DUE_TO_RESEARCH", bonus.ToText(), GuiUtils.resourceIconAndText(i, GuiUtils.IconSize.SMALL).ToText()));
						bHasBonuses = true;
					}
					break;
				case BuildingDisabledType.DISABLED:
					sStatus = "inactive";
					break;
				case BuildingDisabledType.RESOURCE_BLOCK:
					sStatus = "halted";
					break;
				}

				// The mined deposit is also shown as an input row with its potential level name.
				// It is always classed "disabled", so it shows the deposit rather than a
				// consumption.
				aInResources.Add(new UIWorldTipResourceInfo("disabled", null, GuiUtils.getHTMLIcon(i, ePotentialLevel, GuiUtils.IconSize.MEDIUM), TEXT(mInfo.resourceLevel(ePotentialLevel).meName), sStatus));

				string sAmount = Utils.getRateString(productionTile);

				if (bHasBonuses)
				{
					sAmount = GuiUtils.buildSpan(sAmount , GuiUtils.SpanClassType.POSITIVE);
				}

				// The output row is classed "disabled" when the tile is connected to the HQ,
				// otherwise it gets no class.
				aOutResources.Add(new UIWorldTipResourceInfo(tile.isConnectedToHQ()?"disabled":null, sProgress, GuiUtils.getHTMLIcon(i, GuiUtils.IconSize.MEDIUM), sAmount, sStatus));
			}

			if (getInput != 0)
			{
				string sProgress = null;

				string sIcon = null;

				string sAmount = null;

				bool bDisabledAmount = false;

				// An input the player's building ignores on this tile shows the deposit icon with
				// an empty amount, classed "disabled", and the resource no longer counts as
				// unused.
				if (playerClient.isBuildingIgnoresInput(eBuilding, i, tile))
				{
					bUnused = false;

					sIcon = GuiUtils.getHTMLIcon(i, ePotentialLevel, GuiUtils.IconSize.MEDIUM);

					sAmount = string.Empty;

					bDisabledAmount = true;
				}
				else
				{
					if (showBuildingResources)
					{
						int resource = zBuildingClient.getWholeResourceStockpile(i);

						// Input progress divides by a fixed 10 rather than the shipment size. For
						// example, a stockpile of 4 gives "40", and 10 or more gives "100".
						sProgress = Math.Min(100 * resource / 10, 100).ToString();
					}

					sIcon = GuiUtils.getHTMLIcon(i, GuiUtils.IconSize.MEDIUM);

					sAmount = Utils.getRateString(-getInput);
				}

				string sStatus = null;
				switch (eDisable)
				{
				case BuildingDisabledType.NONE:
					break;
				case BuildingDisabledType.DISABLED:
					sStatus = "inactive";
					break;
				case BuildingDisabledType.RESOURCE_BLOCK:
					// Under RESOURCE_BLOCK, only an input that is actually short and not being
					// resupplied is "halted"; the others read "inactive". Without a visible live
					// building every input reads "inactive".
					if (showBuildingResources && zBuildingClient.getResourceStockpile(i) < getInput && !Utils.isBuildingBeingResupplied(zBuildingClient, i, APP.gameClient()))
					{
						sStatus = "halted";
					}
					else
					{
						sStatus = "inactive";
					}
					break;
				}

				aInResources.Add(new UIWorldTipResourceInfo(bDisabledAmount ? "disabled" : null, sProgress, sIcon, sAmount, sStatus));
			}

			if (getOutput != 0)
			{
				string sProgress = null;

				// The shipment size is checked to be positive before it is used as a divisor.
				if (showBuildingResources && mInfo.resource(i).miShipment > 0)
				{
					sProgress = Math.Min(100 * zBuildingClient.getWholeResourceStockpile(i) / mInfo.resource(i).miShipment, 100).ToString();
				}

				string sStatus = null;
				switch (eDisable)
				{
				case BuildingDisabledType.NONE:
					int bonus = playerClient.getResourceProductionModifier(i);
					if (bonus != 0)
					{
						aBuildingBonuses.Add(TEXT("TEXT_HUDINFO_BONUS_DUE_TO_RESEARCH", bonus.ToText(), GuiUtils.resourceIconAndText(i, GuiUtils.IconSize.SMALL).ToText()));
						bHasBonuses = true;
					}

					// The HQ bonus applies only to the energy resource, and only when this tile
					// could connect to the owner's HQ.
					if (i == mInfo.Globals.ENERGY_RESOURCE)
					{
						int hqBonus = playerClient.getConnectedHQPowerProductionModifier();
						if (hqBonus != 0 && tile.potentialHQConnection(owner))
						{
							aBuildingBonuses.Add(TEXT("TEXT_HUDINFO_BONUS_DUE_TO_HQ", hqBonus.ToText(), GuiUtils.resourceIconAndText(i, GuiUtils.IconSize.SMALL).ToText()));
							bHasBonuses = true;
						}
					}

					break;
				case BuildingDisabledType.DISABLED:
					sStatus = "inactive";
					break;
				case BuildingDisabledType.RESOURCE_BLOCK:
					sStatus = "halted";
					break;
				}

				// For energy output, extra input rows show the factors: geothermal with an empty
				// amount, and height and wind with the tile's level names. They carry the same
				// status as the output row.
				if (i == mInfo.Globals.ENERGY_RESOURCE)
				{
					if(zBuilding.mbGeothermal)
							aInResources.Add(new UIWorldTipResourceInfo("disabled", null, GuiUtils.getHTMLGeothermalIcon(GuiUtils.IconSize.MEDIUM), string.Empty, sStatus));

					if(Utils.isBuildingEffectedByHeight(eBuilding))
							aInResources.Add(new UIWorldTipResourceInfo("disabled", null, GuiUtils.getHTMLHeightIcon(GuiUtils.IconSize.MEDIUM), TEXT(mInfo.height(tile.getHeight()).meName), sStatus));

					if (Utils.isBuildingPowerEffectedByWind(eBuilding))
						aInResources.Add(new UIWorldTipResourceInfo("disabled", null, GuiUtils.getHTMLWindIcon(GuiUtils.IconSize.MEDIUM), TEXT(mInfo.wind(tile.getWind()).meName), sStatus));
				}



				// The amount is highlighted when any bonus was found so far, including bonuses
				// from earlier resources in the loop.
				string sAmount = Utils.getRateString(getOutput);

				if (bHasBonuses)
				{
					sAmount = GuiUtils.buildSpan(sAmount, GuiUtils.SpanClassType.POSITIVE);
				}

				aOutResources.Add(new UIWorldTipResourceInfo(tile.isConnectedToHQ() ? "disabled" : null, sProgress, GuiUtils.getHTMLIcon(i, GuiUtils.IconSize.MEDIUM), sAmount, sStatus));
			}

			// Unused deposits are returned so the caller can list them.
			if (bUnused)
			{
				aUnusedResources.Add(i);
			}
		}

		// Adds one line per resource with a positive stockpile. Inputs of this building show a
		// bare count, and others show count over shipment, such as "3/10" followed by the name.
		// Each line starts with a newline.
		if (showBuildingResources)
		{
			foreach (InfoResource infoResource in mInfo.resources())
			{
				int resource = zBuildingClient.getWholeResourceStockpile(infoResource.meType);
				if (resource > 0)
				{

					if (mInfo.building(eBuilding).maiResourceInput[infoResource.miType] > 0)
					{
						aOutput.Add("\n"+resource+" "+TEXT(infoResource.meName));
					}
					else
					{
						aOutput.Add("\n"+resource + "/" + infoResource.miShipment + " " + TEXT(infoResource.meName));
					}
				}
			}
		}

		// Revenue is computed twice, differing only in the last argument. A line appears when
		// either the untaxed value or the difference is nonzero. The sign picks the key and the
		// absolute value is shown, so -5 gives the negative key with 5.
		int revenue = APP.gameClient().calculateRevenue(eBuilding, tile, owner, connections, false, false, 0, 0, false);
		int revenueUntaxed = APP.gameClient().calculateRevenue(eBuilding, tile, owner, connections, false, false, 0, 0, true);
		int taxedAmount =  revenue - revenueUntaxed;
		if (revenueUntaxed != 0 || taxedAmount != 0)
		{
			if (revenue > 0)
			{
				aOutput.Add(TEXT("TEXT_HUDINFO_NET_REVENUE_POSITIVE", Math.Abs(revenue).ToText()));
			}
			else
			{
				aOutput.Add(TEXT("TEXT_HUDINFO_NET_REVENUE_NEGATIVE", Math.Abs(revenue).ToText()));
			}
		}

		// Consumption times the energy resource's whole market price, divided by 1000, then
		// negated. Integer division truncates first: 20 times 150 gives -3, while 5 times 100
		// gives 0 and no line.
		int powerCost = -(APP.gameClient().powerConsumption(eBuilding, tile, owner) * APP.gameClient().marketClient().getWholePrice(playerClient.getEnergyResource())/1000);
		if (powerCost < 0)
		{
			aOutput.Add(TEXT("TEXT_HUDINFO_POWER_CONSUMPTION", Utils.makeMoney(powerCost, true).ToText(), APP.infos().resource(playerClient.getEnergyResource()).meName.ToText()));
		}

		// The gas expense comes back signed, and only a negative value adds a line.
		int gasCost = APP.gameClient().calculateTotalGasExpense(eBuilding, tile, owner, connections, false);
		if (gasCost < 0)
		{
			aOutput.Add(TEXT("TEXT_HUDINFO_GAS_CONSUMPTION", Utils.makeMoney(gasCost, true).ToText(), APP.infos().resource(playerClient.getGasResource()).meName.ToText()));
		}

	}


	/// <summary>
	/// Builds the tip for a standing non-special building. It assumes the tile has a building and
	/// uses the type visible to the active team. The status helper runs first so that
	/// buildingDisabled is known before the resource rows are built.
	/// </summary>
	private UIWorldTipInfo buildNormalBuildingWorldTipInfo(OffworldInterfaces.ITileClient tile)
	{
		int iX = -1;
		int iY = -1;
		string sName = null;
		string sType = null;
		string sHelp = null;
		string sProgress = null;
		string sDurabilityColor = null;
		string sIcon = null;

		string sEnergyLevel = null;
		string sEnergyIcon = null;
		string sEnergySpan = null;

		List<string> aBuildingStatus = new List<string>();
		List<string> aBuildingBonuses = new List<string>();
		List<string> aOutput = new List<string>();
		List<UIWorldTipBuildingStatusInfo> aBuildingStatusInfo = new List<UIWorldTipBuildingStatusInfo>();
		List<UIWorldTipResourceInfo> aInResources = new List<UIWorldTipResourceInfo>();
		List<UIWorldTipResourceInfo> aOutResources = new List<UIWorldTipResourceInfo>();

		BuildingDisabledType buildingDisabled = BuildingDisabledType.NONE;

		getWorldDisplayLocation(tile, out iX, out iY);

		OffworldInterfaces.IBuildingClient zBuildingClient = mGame.buildingClient(tile.getBuildingID());

		OffworldInterfaces.BuildingType eVisibleBuilding = zBuildingClient.getVisibleType(APP.getActiveTeam());

		this.buildWorldTipBuildingNameAndIcon(eVisibleBuilding, zBuildingClient.getID(), zBuildingClient.getOwner(), out sName, out sIcon);
		this.buildWorldTipBuildingStatus(tile, ref aBuildingStatus, ref aBuildingStatusInfo, out sEnergySpan, ref sDurabilityColor, ref sProgress, ref buildingDisabled);

		// The missing-input check runs only for buildings of the active team.
		if (zBuildingClient.getTeam() == APP.getActiveTeam())
		{
			HashSet<ResourceType> hMissingResources = new HashSet<ResourceType>();
			// A stopped building skips the check. Otherwise a resource counts as missing when it
			// is wanted, its required input exceeds the stockpile and it is not being resupplied.
			// The HashSet keeps each resource once.
			if (!zBuildingClient.isStopped())
			{
				mInfo.resources()
				.Where(pResource => zBuildingClient.wantsInput(pResource.meType)
					   && mGame.resourceInput(eVisibleBuilding, pResource.meType, tile, zBuildingClient.getOwner(), false) > zBuildingClient.getResourceStockpile(pResource.meType)
					  && !Utils.isBuildingBeingResupplied(zBuildingClient, pResource.meType, APP.gameClient()))
				.ForEach(pResource => hMissingResources.Add(pResource.meType));
			}

			if (hMissingResources.Count > 0)
			{
				List<string> aResources = new List<string>();

				foreach (ResourceType eResource in hMissingResources)
				{
					aResources.Add(TEXT(mInfo.resource(eResource).meName));
				}

				// This overrides whatever the status helper set: the building becomes
				// RESOURCE_BLOCK, its durability color "negative" and its progress "inactive".
				aBuildingStatus.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_PRODUCTION_NEEDS_RESOURCES", GuiUtils.buildCommaAndList(aResources).ToText()), "negative"));

				aBuildingStatusInfo.Add(new UIWorldTipBuildingStatusInfo("missing", null));
				buildingDisabled = BuildingDisabledType.RESOURCE_BLOCK;

				sDurabilityColor = "negative";
				sProgress = "inactive";
			}
		}

		List<ResourceType> aUnusedResources;

		// The out arguments replace the locally created lists, while aBuildingBonuses is extended
		// in place. The energy string lands in sEnergyLevel.
		buildWorldTipResourceInfo(eVisibleBuilding, zBuildingClient.getID(), tile, buildingDisabled, ref aBuildingBonuses, out aInResources, out aOutResources, out aOutput, out sEnergyLevel, out aUnusedResources);

		// The unused-resource line is appended after every bonus line from the resource pass.
		if (aUnusedResources.Count > 0)
		{
			List<string> aResources = new List<string>();

			foreach (ResourceType eResource in aUnusedResources)
			{
				aResources.Add(GuiUtils.resourceIconAndText(eResource, GuiUtils.IconSize.SMALL));
			}

			aBuildingBonuses.Add(TEXT("TEXT_HUDINFO_UNUSED_RESOURCES", GuiUtils.buildCommaAndList(aResources).ToText()));
		}

		return new UIWorldTipInfo
		(
			iX,
			iY,
			sName,
			sType,
			sHelp,
			sDurabilityColor,
			sEnergyIcon,
			sIcon,
			sProgress,
			sEnergyLevel,
			sEnergySpan,
			aBuildingStatus,
			aBuildingBonuses,
			aOutput,
			aBuildingStatusInfo,
			aInResources,
			aOutResources
		);
	}

	/// <summary>
	/// Builds the tip for a special building. It shows no resource rows; instead it lists the
	/// building's running orders, then the same revenue, power and gas lines that
	/// buildWorldTipResourceInfo would add, and the class help text.
	/// </summary>
	private UIWorldTipInfo buildSpecialBuildingWorldTipInfo(OffworldInterfaces.ITileClient tile)
	{
		int iX = -1;
		int iY = -1;
		string sName = null;
		string sType = null;
		string sHelp = null;
		string sProgress = null;
		string sDurabilityColor = null;
		string sIcon = null;

		string sEnergyLevel = null;
		string sEnergyIcon = null;
		string sEnergySpan = null;

		List<string> aBuildingStatus = new List<string>();
		List<string> aBuildingBonuses = new List<string>();
		List<string> aOutput = new List<string>();
		List<UIWorldTipBuildingStatusInfo> aBuildingStatusInfo = new List<UIWorldTipBuildingStatusInfo>();
		List<UIWorldTipResourceInfo> aInResources = new List<UIWorldTipResourceInfo>();
		List<UIWorldTipResourceInfo> aOutResources = new List<UIWorldTipResourceInfo>();

		OffworldInterfaces.IBuildingClient zBuildingClient = mGame.buildingClient(tile.getBuildingID());

		OffworldInterfaces.BuildingType eVisibleBuilding = zBuildingClient.getVisibleType(APP.getActiveTeam());

		OffworldInterfaces.InfoBuilding zBuilding = mInfo.building(eVisibleBuilding);

		OffworldInterfaces.PlayerType owner = zBuildingClient.getOwner();

		OffworldInterfaces.IPlayerClient playerClient = mGame.playerClient(owner);

		// The order and awaiting lines below depend only on this flag and the worked state.
		bool showBuildingResources = (zBuildingClient != null && tile.showCorrectBuilding(APP.getActiveTeam()));


		getWorldDisplayLocation(tile, out iX, out iY);

		sType = "special";

		BuildingDisabledType buildingDisabled = BuildingDisabledType.NONE;

		this.buildWorldTipBuildingNameAndIcon(eVisibleBuilding, zBuildingClient.getID(), zBuildingClient.getOwner(), out sName, out sIcon);
		this.buildWorldTipBuildingStatus(tile, ref aBuildingStatus, ref aBuildingStatusInfo, out sEnergySpan, ref sDurabilityColor, ref sProgress, ref buildingDisabled);

		if (showBuildingResources)
		{
			if (zBuildingClient.isWorked())
			{
				// The order type comes from the building's class, and NONE lists nothing.
				OffworldInterfaces.OrderType eOrderType = mInfo.buildingClass(zBuilding.meClass).meOrderType;
				if (eOrderType != OffworldInterfaces.OrderType.NONE)
				{
					foreach (OffworldInterfaces.OrderInfo zOrderInfo in playerClient.getOrderInfos(eOrderType))
					{
						string sOrder = null;
						switch (zOrderInfo.meType)
						{
						case OffworldInterfaces.OrderType.PATENT:
							// Remaining turns are the order's time divided by the owner's order
							// rate for this building, in integer division, then converted to
							// seconds. For example, a time of 300 at rate 10 gives 30 turns.
							sOrder = TEXT("TEXT_HUDINFO_RESEARCHING", mInfo.patent((OffworldInterfaces.PatentType)zOrderInfo.miData).meName.ToText(), Utils.getSecondsFromTurns(zOrderInfo.miTime / playerClient.getOrderRate(OffworldInterfaces.OrderType.PATENT, zOrderInfo.miBuildingID), APP.gameClient()).ToText());
							break;
						case OffworldInterfaces.OrderType.RESEARCH:
							sOrder = TEXT("TEXT_HUDINFO_RESEARCHING", mInfo.technology((OffworldInterfaces.TechnologyType)zOrderInfo.miData).meName.ToText(), Utils.getSecondsFromTurns(zOrderInfo.miTime / playerClient.getOrderRate(OffworldInterfaces.OrderType.RESEARCH, zOrderInfo.miBuildingID), APP.gameClient()).ToText());
							break;
						case OffworldInterfaces.OrderType.ESPIONAGE:
							sOrder = TEXT("TEXT_HUDINFO_COMPILING", mInfo.espionage((OffworldInterfaces.EspionageType)zOrderInfo.miData).meName.ToText(), Utils.getSecondsFromTurns(zOrderInfo.miTime / playerClient.getOrderRate(OffworldInterfaces.OrderType.ESPIONAGE, zOrderInfo.miBuildingID), APP.gameClient()).ToText());
							break;
						case OffworldInterfaces.OrderType.LAUNCH:
							sOrder = TEXT("TEXT_HUDINFO_LAUNCHING", GuiUtils.resourceIconAndText((OffworldInterfaces.ResourceType)zOrderInfo.miData, GuiUtils.IconSize.SMALL).ToText(), Utils.getSecondsFromTurns(zOrderInfo.miTime / playerClient.getOrderRate(OffworldInterfaces.OrderType.LAUNCH, zOrderInfo.miBuildingID), APP.gameClient()).ToText());
							break;
						}

						// Order types not handled in the switch leave sOrder null and add nothing.
						if (sOrder != null)
						{
							// Only the owner, when active, sees order details; other players see a
							// generic working line.
							if (owner == APP.getActivePlayer())
							{
								aBuildingStatus.Add(GuiUtils.buildSpan(sOrder , GuiUtils.SpanClassType.POSITIVE));
							}
							else
							{
								aBuildingStatus.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_WORKING") , "off"));
							}
						}
					}
				}
			} 
			else if (buildingDisabled == BuildingDisabledType.NONE)
			{
				// An idle building that no status has disabled shows that it awaits orders.
				aBuildingStatus.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_AWAITING_ORDERS") , "off"));
			}
		}

		// Connections are counted here because this path never calls buildWorldTipResourceInfo.
		// The lines that follow use the same rules as that method.
		int connections = tile.countConnections(eVisibleBuilding, owner, false, false, APP.getActiveTeam());
		int revenue = APP.gameClient().calculateRevenue(eVisibleBuilding, tile, owner, connections, false, false, 0, 0, false);
		int revenueUntaxed = APP.gameClient().calculateRevenue(eVisibleBuilding, tile, owner, connections, false, false, 0, 0, true);
		int taxedAmount = revenue - revenueUntaxed;
		if (revenueUntaxed != 0 || taxedAmount != 0)
		{
			if (revenue > 0)
			{
				aOutput.Add(TEXT("TEXT_HUDINFO_NET_REVENUE_POSITIVE", Math.Abs(revenue).ToText()));
			}
			else
			{
				aOutput.Add(TEXT("TEXT_HUDINFO_NET_REVENUE_NEGATIVE", Math.Abs(revenue).ToText()));
			}
		}

		int powerCost = -(APP.gameClient().powerConsumption(eVisibleBuilding, tile, owner) * APP.gameClient().marketClient().getWholePrice(playerClient.getEnergyResource()) / 1000);
		if (powerCost < 0)
		{
			// A worked building uses the regular power key, and an idle one uses the "_ON" key.
			aOutput.Add(TEXT(zBuildingClient.isWorked() ? "TEXT_HUDINFO_POWER_CONSUMPTION" : "TEXT_HUDINFO_POWER_CONSUMPTION_ON", Utils.makeMoney(powerCost, true).ToText(), APP.infos().resource(playerClient.getEnergyResource()).meName.ToText()));
		}

		int gasCost = APP.gameClient().calculateTotalGasExpense(eVisibleBuilding, tile, owner, connections, false);
		if (gasCost < 0)
		{
			aOutput.Add(TEXT("TEXT_HUDINFO_GAS_CONSUMPTION", Utils.makeMoney(gasCost, true).ToText(), APP.infos().resource(playerClient.getGasResource()).meName.ToText()));
		}

		// Help text is shown only when the building class defines one.
		if (mInfo.buildingClass(zBuilding.meClass).meHelptext != TextType.NONE)
		{
			sHelp = TEXT(mInfo.buildingClass(zBuilding.meClass).meHelptext);
		}

		return new UIWorldTipInfo
		(
			iX,
			iY,
			sName,
			sType,
			sHelp,
			sDurabilityColor,
			sEnergyIcon,
			sIcon,
			sProgress,
			sEnergyLevel,
			sEnergySpan,
			aBuildingStatus,
			aBuildingBonuses,
			aOutput,
			aBuildingStatusInfo,
			aInResources,
			aOutResources
		);
	}

	/// <summary>
	/// Builds the tip for a construction site. The type comes from the tile's construction client
	/// and the ID is -1, so no stockpile data is read. It starts as DISABLED, which labels every
	/// resource row "inactive" unless the status helper changes it.
	/// </summary>
	private UIWorldTipInfo buildConstructionWorldTipInfo(OffworldInterfaces.ITileClient tile)
	{
		int iX = -1;
		int iY = -1;
		string sName = null;
		string sType = null;
		string sHelp = null;
		string sProgress = null;
		string sDurabilityColor = null;
		string sIcon = null;

		string sEnergyLevel = null;
		string sEnergyIcon = null;
		string sEnergySpan = null;

		List<string> aBuildingStatus = new List<string>();
		List<string> aBuildingBonuses = new List<string>();
		List<string> aOutput = new List<string>();
		List<UIWorldTipBuildingStatusInfo> aBuildingStatusInfo = new List<UIWorldTipBuildingStatusInfo>();
		List<UIWorldTipResourceInfo> aInResources = new List<UIWorldTipResourceInfo>();
		List<UIWorldTipResourceInfo> aOutResources = new List<UIWorldTipResourceInfo>();

		OffworldInterfaces.PlayerType owner = tile.getOwner();

		OffworldInterfaces.IConstructionClient zConstructionClient = tile.constructionClient();

		OffworldInterfaces.BuildingType eBuilding = zConstructionClient.getType();

		if(Utils.isBuildingSpecial(eBuilding))
			sType = "special";

		BuildingDisabledType buildingDisabled = BuildingDisabledType.DISABLED;

		sProgress = "inactive";

		getWorldDisplayLocation(tile, out iX, out iY);
		this.buildWorldTipBuildingNameAndIcon(eBuilding, -1, owner, out sName, out sIcon);
		this.buildWorldTipBuildingStatus(tile, ref aBuildingStatus, ref aBuildingStatusInfo, out sEnergySpan, ref sDurabilityColor, ref sProgress, ref buildingDisabled);

		// Set after the status helper so it cannot be overridden.
		sDurabilityColor = "construction";

		aBuildingStatus.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_UNDER_CONSTRUCTION"), "construction"));

		// The status row carries the construction ratio from the construction client.
		aBuildingStatusInfo.Add(new UIWorldTipBuildingStatusInfo("construction", GuiUtils.buildConstructionRatio(zConstructionClient)));

		List<ResourceType> aUnusedResources;

		// The unused resources are returned but not listed for a construction site.
		buildWorldTipResourceInfo(eBuilding, -1, tile, buildingDisabled, ref aBuildingBonuses, out aInResources, out aOutResources, out aOutput, out sEnergyLevel, out aUnusedResources);

		return new UIWorldTipInfo
		(
			iX,
			iY,
			sName,
			sType,
			sHelp,
			sDurabilityColor,
			sEnergyIcon,
			sIcon,
			sProgress,
			sEnergyLevel,
			sEnergySpan,
			aBuildingStatus,
			aBuildingBonuses,
		    aOutput,
			aBuildingStatusInfo,
			aInResources,
			aOutResources
		);
	}

	/// <summary>
	/// Builds the tip for a destroyed site. It skips the status helper and fixes its own status:
	/// DISABLED, "disabled" progress, "negative" color and the destroyed line. The type is still
	/// read from the tile's construction client.
	/// </summary>
	private UIWorldTipInfo buildDestroyedWorldTipInfo(OffworldInterfaces.ITileClient tile)
	{
		int iX = -1;
		int iY = -1;
		string sName = null;
		string sType = null;
		string sHelp = null;
		string sProgress = null;
		string sDurabilityColor = null;
		string sIcon = null;

		string sEnergyLevel = null;
		string sEnergyIcon = null;
		string sEnergySpan = null;

		List<string> aBuildingStatus = new List<string>();
		List<string> aBuildingBonuses = new List<string>();
		List<string> aOutput = new List<string>();
		List<UIWorldTipBuildingStatusInfo> aBuildingStatusInfo = new List<UIWorldTipBuildingStatusInfo>();
		List<UIWorldTipResourceInfo> aInResources = new List<UIWorldTipResourceInfo>();
		List<UIWorldTipResourceInfo> aOutResources = new List<UIWorldTipResourceInfo>();

		OffworldInterfaces.PlayerType owner = tile.getOwner();

		OffworldInterfaces.BuildingType eBuilding = tile.constructionClient().getType();

		getWorldDisplayLocation(tile, out iX, out iY);

		this.buildWorldTipBuildingNameAndIcon(eBuilding, -1, owner, out sName, out sIcon);

		BuildingDisabledType buildingDisabled = BuildingDisabledType.DISABLED;

		sProgress = "disabled";

		sDurabilityColor = "negative";

		aBuildingStatus.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_DESTROYED"), GuiUtils.SpanClassType.NEGATIVE));
		aBuildingStatusInfo.Add(new UIWorldTipBuildingStatusInfo("missing", null));

		List<ResourceType> aUnusedResources;

		// With -1 and DISABLED, every resource row reads "inactive" and no stockpile lines appear.
		buildWorldTipResourceInfo(eBuilding, -1, tile, buildingDisabled, ref aBuildingBonuses, out aInResources, out aOutResources, out aOutput, out sEnergyLevel, out aUnusedResources);

		return new UIWorldTipInfo
		(
			iX,
			iY,
			sName,
			sType,
			sHelp,
			sDurabilityColor,
			sEnergyIcon,
			sIcon,
			sProgress,
			sEnergyLevel,
			sEnergySpan,
			aBuildingStatus,
			aBuildingBonuses,
		   aOutput,
			aBuildingStatusInfo,
			aInResources,
			aOutResources
		);
	}
}
