/*
 * Builds the HUD tooltip content for auto-supply toggles, scrapping, sending and supplying
 * resources, debt and the resource panel. Each builder reads the highlighted item or the selected
 * building from mListener, and game data from mGame, mInfo and APP. Most builders append localized
 * lines from TEXT into a scratch StringBuilder from APP.PoolManager, convert its line endings and
 * wrap title plus description in a UIObjectCostInfo whose other strings stay null and whose
 * requirement list stays empty. buildDebtTooltip returns shared debt text that both debt builders
 * append.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using LansaNix;
using LansaNix.Binding;


public partial class HUDInfoBuilder : TextHelpers
{
	/// <summary>
	/// Tooltip for the auto-supply toggle of the building type carried by the highlighted item. It
	/// reads the active player's current auto-supply flag for that type, and both the title and the
	/// body depend on it.
	/// </summary>
	private UIObjectCostInfo buildToggleAutoSupplyBuildingInput()
	{
		
		string title = null,
		       subTitle = null, 
		       descFormat = null,
		       yesToolTip = null,
		       noToolTip = null,
		       yesDisable = null,
		       noDisable = null, 
		       disableToolTip = null;
		var sb = APP.PoolManager.AcquireScratchStringBuilder();

		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();
		// The highlighted item's first data value is read as a BuildingType index and passed to
		// mInfo.building and isAutoSupplyBuildingsInput.
		OffworldInterfaces.BuildingType type = (OffworldInterfaces.BuildingType)this.mListener.getHighlightItemData1();
		OffworldInterfaces.InfoBuilding infoBuilding = this.mInfo.building(type);
		bool autoSupplyIsEnabled = APP.activePlayerClient().isAutoSupplyBuildingsInput(type);
		string buildingName = TEXT(infoBuilding.meName);
		// The title names the action a click would take: start auto-supply when it is off, stop it
		// when it is on.
		title = !autoSupplyIsEnabled
			? TEXT("TEXT_HUDINFO_AUTOSUPPLY_BUILDING", buildingName.ToText())
				: TEXT("TEXT_HUDINFO_STOP AUTOSUPPLY_BUILDING", buildingName.ToText());
		string status = autoSupplyIsEnabled
			? TEXT("TEXT_HUDINFO_AUTOSUPPLY_ON")
			: TEXT("TEXT_HUDINFO_AUTOSUPPLY_OFF");

		// Only the "on" status is coloured red; the "off" status keeps its default colour.
		if (autoSupplyIsEnabled) {
			status = GuiUtils.colorize (status, Color.red);
		}

		sb.AppendLine(status);
		sb.AppendLine();
		sb.AppendLine(TEXT("TEXT_HUDINFO_AUTOSUPPLY_DESCRIPTION"));

		// The red warning is appended only while auto-supply is off, so it shows just before the
		// player turns it on.
		if (!autoSupplyIsEnabled)
		{
			sb.AppendLine();
			sb.AppendLine(GuiUtils.colorize (TEXT("TEXT_HUDINFO_AUTOSUPPLY_WARNING"), Color.red));	
		}
		
		// The description is built as text in sb and has its line endings converted with
		// GuiUtils.ConvertToSolrovioLineEndings before it is packed, the same as in the other
		// StringBuilder-based builders here.
		return new UIObjectCostInfo(title, subTitle, GuiUtils.ConvertToSolrovioLineEndings (sb.ToString ()), yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);
	}



	/// <summary>
	/// Tooltip for scrapping the selected building. With no selected building, the title stays null
	/// and the description is empty.
	/// </summary>
	private UIObjectCostInfo buildScrapInfo()
	{
		string title = null,
		       subTitle = null, 
		       descFormat = null,
		       yesToolTip = null,
		       noToolTip = null,
		       yesDisable = null,
		       noDisable = null, 
		       disableToolTip = null;
		var sb = APP.PoolManager.AcquireScratchStringBuilder();

		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();
		OffworldInterfaces.IBuildingClient selectedBuilding = this.mListener.GetSelectedBuilding();
		// Every line, including the title, is added only inside this block, so an unselected state
		// yields a blank tooltip rather than a partial one.
		if (selectedBuilding != null)
		{
			title = TEXT("TEXT_HUDINFO_SCRAP_BUILDING", this.mInfo.building(selectedBuilding.getType()).meName.ToText ());
			
			sb.AppendLine (TEXT ("TEXT_HUDINFO_SCRAP_BUILDING_DESCRIPTION"));
			sb.AppendLine ();
			
			// Add extra line for whether the player has recycler enabled. 
			if (this.mGame.playerClient (this.APP.getActivePlayer ()).isRecycleScrap ()) {
				// The active player's recycle setting picks which of the two localized lines
				// explains what scrapping gives back.
				sb.AppendLine (TEXT ("TEXT_HUDINFO_SCRAP_BUILDING_RECYCLING"));
			} else {
				sb.AppendLine (TEXT ("TEXT_HUDINFO_SCRAP_BUILDING_NO_RECYCLING"));	
			}
			sb.AppendLine (); 
			// The hotkey line inserts the display string for LeftShift, looked up through
			// KeycodeDictionary.
			sb.AppendLine (TEXT ("TEXT_HUDINFO_SCRAP_BUILDING_ALL_HOTKEY", KeycodeDictionary.GetKeyCodeString (KeyCode.LeftShift).ToText ()));
		}
		return new UIObjectCostInfo(title, subTitle, GuiUtils.ConvertToSolrovioLineEndings (sb.ToString ()), yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);
	}

	/// <summary>
	/// Tooltip for sending resources from the selected building to the HQ. It lists stockpiled
	/// resources that the building type does not take as input, followed by hotkey hints.
	/// </summary>
	private UIObjectCostInfo buildSendResourcesInfo()
	{
		string title = null,
		       subTitle = null, 
		       yesToolTip = null,
		       noToolTip = null,
		       yesDisable = null,
		       noDisable = null, 
		       disableToolTip = null;
		var sb = APP.PoolManager.AcquireScratchStringBuilder();

		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();
		OffworldInterfaces.IBuildingClient selectedBuilding = this.mListener.GetSelectedBuilding();
		title = TEXT("TEXT_HUDINFO_SEND_RESOURCES_HQ_TITLE");
		sb.AppendLine(TEXT("TEXT_HUDINFO_SEND_RESOURCES_HQ_DESCRIPTION"));
		if (selectedBuilding != null)
		{
			// Resource types are walked as an integer range from 0 up to mInfo.resourcesNum(),
			// cast to the enum; later builders in this file use the same loop pattern.
			for (OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType)0; resourceType < this.mInfo.resourcesNum(); resourceType++)
			{
				// Resources that the building type consumes (maiResourceInput non-zero) are left
				// out of the list. Example: input 0 and a whole stockpile of 12 for a resource
				// gives a line of "12" followed by that resource's name, while a stockpile of 0
				// adds nothing.
				if (this.mInfo.building(selectedBuilding.getType()).maiResourceInput[(int)resourceType] == 0)
				{
					int wholeResourceStockpile = selectedBuilding.getWholeResourceStockpile(resourceType);
					if (wholeResourceStockpile > 0)
					{
						sb.AppendLine(wholeResourceStockpile.ToString() + " " + TEXT(this.mInfo.resource(resourceType).meName));
					}
				}
			}
		}
		// Two hint lines follow the list: one naming LeftAlt, and one naming LeftShift together
		// with the selected building's type name.
		sb.AppendLine(TEXT("TEXT_HUDINFO_CLICK SEND_RESOURCES", KeycodeDictionary.GetKeyCodeString(KeyCode.LeftAlt).ToText()));
		sb.AppendLine(TEXT("TEXT_HUDINFO_CLICK SEND_RESOURCES_ALL", KeycodeDictionary.GetKeyCodeString(KeyCode.LeftShift).ToText(), this.mInfo.building(selectedBuilding.getType()).meName.ToText()));

		return new UIObjectCostInfo(title, subTitle, GuiUtils.ConvertToSolrovioLineEndings (sb.ToString ()), yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);
	}

	/// <summary>
	/// Tooltip for the send-to-all action. Both the title and the description are single localized
	/// templates filled with the selected building's name, so no StringBuilder or line-ending
	/// conversion is used here.
	/// </summary>
	private UIObjectCostInfo buildSendResourcesAllInfo()
	{
		string title = null,
		       subTitle = null, 
		       descFormat = null,
		       yesToolTip = null,
		       noToolTip = null,
		       yesDisable = null,
		       noDisable = null, 
		       disableToolTip = null;

		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();
		OffworldInterfaces.IBuildingClient selectedBuilding = this.mListener.GetSelectedBuilding();
		string buildingName = TEXT(this.mInfo.building(selectedBuilding.getType()).meName);
		title = TEXT("TEXT_HUDINFO_SEND_RESOURCES_ALL_TITLE", buildingName.ToText());
		descFormat = TEXT("TEXT_HUDINFO_SEND_RESOURCES_ALL_DESCRIPTION", buildingName.ToText());

		return new UIObjectCostInfo(title, subTitle, descFormat, yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);
	}

	/// <summary>
	/// Tooltip for manually supplying the selected building. It lists the resources the building
	/// still needs, then a line about automatic supply from the HQ.
	/// </summary>
	private UIObjectCostInfo buildSupplyBuildingInfo()
	{
		string title = null,
		       subTitle = null, 
		       yesToolTip = null,
		       noToolTip = null,
		       yesDisable = null,
		       noDisable = null, 
		       disableToolTip = null;
		var sb = APP.PoolManager.AcquireScratchStringBuilder();

		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();
		OffworldInterfaces.IBuildingClient selectedBuilding = this.mListener.GetSelectedBuilding();
		title = TEXT("TEXT_HUDINFO_SUPPLY_BUILDING_TITLE");
		sb.AppendLine(TEXT("TEXT_HUDINFO_SUPPLY_BUILDING_DESCRIPTION"));
		for (OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType)0; resourceType < this.mInfo.resourcesNum(); resourceType++)
		{
			// A resource is listed only when all three checks pass: the building wants it, the
			// input amount from mGame.resourceInput is strictly greater than the current
			// stockpile, and no resupply is already under way. Example: a requirement of 4 with a
			// stockpile of 1 is listed, but a stockpile of 4 is not.
			if (selectedBuilding.wantsInput(resourceType) && this.mGame.resourceInput(selectedBuilding.getType(), resourceType, selectedBuilding.tileClient(), selectedBuilding.getOwner(), false) > selectedBuilding.getResourceStockpile(resourceType) && !Utils.isBuildingBeingResupplied(selectedBuilding, resourceType, this.APP.gameClient()))
			{
				sb.AppendLine(TEXT(this.mInfo.resource(resourceType).meName));
			}
		}
		sb.AppendLine(TEXT("TEXT_HUDINFO_SUPPLY_AUTOMATIC_HQ"));

		return new UIObjectCostInfo(title, subTitle, GuiUtils.ConvertToSolrovioLineEndings (sb.ToString ()), yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);
	}

	/// <summary>
	/// Returns the shared debt text: the pay-debt description, a blank line, then the general debt
	/// description, with line endings already converted. buildPayDebtInfo and buildDebtInfo both
	/// append it.
	/// </summary>
	private string buildDebtTooltip()
	{
		StringBuilder stringBuilder= APP.PoolManager.AcquireScratchStringBuilder();
		stringBuilder.AppendLine(TEXT("TEXT_HUDINFO_PAY_DEBT_DESCRIPTION"));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(TEXT("TEXT_HUDINFO_DEBT_DESCRIPTION"));
		return GuiUtils.ConvertToSolrovioLineEndings ( stringBuilder.ToString());
	}

	/// <summary>
	/// Tooltip for the pay-debt button. The amount shown depends on whether Shift is held while the
	/// tooltip is built.
	/// </summary>
	private UIObjectCostInfo buildPayDebtInfo()
	{
		string title = null,
		subTitle = null, 
		descFormat = null,
		yesToolTip = null,
		noToolTip = null,
		yesDisable = null,
		noDisable = null, 
		disableToolTip = null;
		var sb = APP.PoolManager.AcquireScratchStringBuilder();

		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();
		OffworldInterfaces.IPlayerClient playerClient = this.mGame.playerClient(this.APP.getActivePlayer());

		// Either Shift key counts, and the resulting flag is passed to getDebtPayment to choose
		// the payment amount.
		bool modifierPresent = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		int payment = playerClient.getDebtPayment(modifierPresent);
		// The amount shown is capped at the player's money. Example: a payment of 5000 with 3000
		// on hand shows 3000.
		title = TEXT("TEXT_HUDINFO_PAY_YOUR_DEBT",  Utils.makeMoney(Math.Min(payment, playerClient.getMoney()), false).ToText());
		sb.Append(buildDebtTooltip());

		// The "pay more" hotkey hint is added only while Shift is not held, since holding it
		// already selects the other payment amount.
		if (!modifierPresent) 
		{
			sb.AppendLine();
			sb.AppendLine(TEXT("TEXT_HUDINFO_PAY_MORE_DEBT_HOTKEY", KeycodeDictionary.GetKeyCodeString(KeyCode.LeftShift).ToText()));

		}
		
		return new UIObjectCostInfo(title, subTitle, GuiUtils.ConvertToSolrovioLineEndings (sb.ToString ()), yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);
	}

	/// <summary>
	/// Tooltip shown while in debt. The title carries the negated debt passed to makeMoney, and the
	/// body lists per-resource gains and losses, entertainment income and the net change, then the
	/// shared debt text.
	/// </summary>
	private UIObjectCostInfo buildDebtInfo()
	{
		string title = null,
		subTitle = null, 
		descFormat = null,
		yesToolTip = null,
		noToolTip = null,
		yesDisable = null,
		noDisable = null, 
		disableToolTip = null;
		var sb= APP.PoolManager.AcquireScratchStringBuilder();

		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();
		OffworldInterfaces.IPlayerClient playerClient = this.mGame.playerClient( APP.getActivePlayer());
		title = TEXT("TEXT_HUDINFO_YOU_ARE_IN_DEBT",Utils.makeMoney(-playerClient.getDebt(), false).ToText());
		int netChange = 0;
		// Gains and losses are collected in separate builders, so every gain line prints before
		// every loss line, whatever the resource order.
		StringBuilder gainLines = APP.PoolManager.AcquireScratchStringBuilder();
		StringBuilder lossLines = APP.PoolManager.AcquireScratchStringBuilder();
		for (OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType)0; resourceType < this.mInfo.resourcesNum(); resourceType++)
		{
			OffworldInterfaces.InfoResource infoResource = this.mInfo.resource(resourceType);
			int resourceTraded = playerClient.getResourceTraded(resourceType);
			// A resource counts only if it has a negative trade value while its stockpile is zero,
			// or if it cannot be traded at all. For untradable resources, both positive and
			// negative values are counted. buildResourceMoneyChangeInfo applies the same test.
			if ((resourceTraded < 0 && playerClient.getResourceStockpile(resourceType, true) == 0) || !infoResource.mbTrade)
			{
				if (resourceTraded != 0)
				{
					string moneyText = Utils.makeMoney(resourceTraded, true);
					if (resourceTraded > 0)
					{
						gainLines.AppendLine(TEXT("TEXT_HUDINFO_MAKING_MONEY_RESOURCE", moneyText.ToText(), GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL).ToText()));
					}
					else
					{
						lossLines.AppendLine(TEXT("TEXT_HUDINFO_LOSING_MONEY_RESOURCE", moneyText.ToText (), GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL).ToText ()));
					}
					// netChange sums the signed values of the listed resources. Example: a loss of
					// -200 plus entertainment of 150 gives a net of -50.
					netChange += resourceTraded;
				}
			}
		}
		int entertainment = playerClient.getEntertainment();
		// Entertainment is added only when positive, as a gain line that also counts toward
		// netChange.
		if (entertainment > 0)
		{
			gainLines.AppendLine(TEXT("TEXT_HUDINFO_MAKING_MONEY_ENTERTAINMENT", Utils.makeMoney(entertainment, true).ToText()));
			netChange += entertainment;
		}

		// Both sections are appended with AppendLine even when they are empty, which leaves blank
		// lines in the tooltip.
		sb.AppendLine ( gainLines.ToString());

		sb.AppendLine ( lossLines.ToString());
		// The net change line is omitted when the listed amounts cancel out or when nothing was
		// listed.
		if (netChange != 0)
		{
			sb.AppendLine(TEXT("TEXT_HUDINFO_DEBT_CHANGE" , Utils.makeMoney(netChange, true).ToText()));
		}
		
		sb.AppendLine();
		sb.AppendLine(this.buildDebtTooltip());

		return new UIObjectCostInfo(title, subTitle, GuiUtils.ConvertToSolrovioLineEndings (sb.ToString ()), yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);
	}

	/// <summary>
	/// Tooltip for a resource in the resource panel. The title is the resource name. With an HQ
	/// chosen, the body notes life-support and base-resource roles, then lists constructible
	/// buildings that produce or process the resource. With no HQ, the body is empty.
	/// </summary>
	private UIObjectCostInfo buildResourceInfo()
	{
		string title = null,
		       subTitle = null, 
		       descFormat = null,
		       yesToolTip = null,
		       noToolTip = null,
		       yesDisable = null,
		       noDisable = null, 
		       disableToolTip = null;
		var sb= APP.PoolManager.AcquireScratchStringBuilder();
		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();	

		OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType)this.mListener.getHighlightItemData1();
		
		OffworldInterfaces.InfoResource infoResource = this.mInfo.resource(resourceType);
		OffworldInterfaces.IPlayerClient playerClient = this.mGame.playerClient(this.APP.getActivePlayer());
		OffworldInterfaces.HQType hq = playerClient.getHQ();
		List<string> producedBy = new List<string>();
		List<string> processedBy = new List<string>();
		string resourceName = TEXT(infoResource.meName);
		title = resourceName;
		if (hq != OffworldInterfaces.HQType.NONE)
		{
			OffworldInterfaces.InfoHQ infoHQ = this.mInfo.HQ(hq);
			// A positive life-support amount for this resource in the player's HQ info adds the
			// support note.
			if ((int)infoHQ.maiLifeSupport[(int)resourceType] > 0)
			{
				sb.AppendLine();
				sb.AppendLine(TEXT("TEXT_HUDINFO_SUPPORT_RESOURCE_DESCRIPTION"));
			}
			if (infoHQ.meBaseResource == resourceType)
			{
				sb.AppendLine();
				sb.AppendLine(TEXT("TEXT_HUDINFO_BASE_RESOURCE_DESCRIPTION"));
			}
			// Buildings the player can never construct are skipped, so the lists reflect only this
			// player's options.
			for (OffworldInterfaces.BuildingType type = (OffworldInterfaces.BuildingType)0; type < this.mInfo.buildingsNum(); type++)
			{
				if (!playerClient.canEverConstruct(type))
				{
					continue;
				}
				OffworldInterfaces.InfoBuilding infoBuilding = this.mInfo.building(type);
				
				// Mining buildings go into the "produced by" list as one templated line naming the
				// resource and the building.
				if (infoBuilding.maiResourceMining[(int)resourceType] > 0)
				{
					string item = TEXT("TEXT_HUDINFO_TILE_RESOURCE_BUILDING", resourceName.ToText(), infoBuilding.meName.ToText());
					producedBy.Add(item);
				}
				// Buildings that output this resource also go into "produced by". Each entry names
				// the building's inputs when it has any.
				if (infoBuilding.maiResourceOutput[(int)resourceType] > 0)
				{
					StringBuilder entryBuilder = APP.PoolManager.AcquireScratchStringBuilder();
					List<string> inputIcons = new List<string>();
					for (OffworldInterfaces.ResourceType otherResource = (OffworldInterfaces.ResourceType)0; otherResource < this.mInfo.resourcesNum(); otherResource++)
					{
						if (infoBuilding.maiResourceInput[(int)otherResource] > 0)
						{
							inputIcons.Add(GuiUtils.resourceIconAndText(otherResource, GuiUtils.IconSize.SMALL));
						}
					}
					string stringtoAdd = null;
					// If the building has no inputs, stringtoAdd stays null and the simpler
					// "produces" template is used instead of "consumes to produce".
					if (inputIcons.Count > 0)
					{
						stringtoAdd = GuiUtils.buildCommaAndList(inputIcons);
					}
					if (stringtoAdd != null)
					{

						entryBuilder.AppendLine(TEXT(	"TEXT_HUDINFO_BUILDING_CONSUMES_TO_PRODUCE", 
							infoBuilding.meName.ToText(),
							stringtoAdd.ToText(),
							GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL).ToText()
				
						));
					}
					else
					{
						entryBuilder.AppendLine(TEXT( 	"TEXT_HUDINFO_BUILDING_PRODUCES" , 
							infoBuilding.meName.ToText(),
							GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL).ToText()
						));
					}
					producedBy.Add(GuiUtils.ConvertToSolrovioLineEndings(entryBuilder.ToString()));
				}
				// Buildings that consume this resource go into "processed by", listing every input
				// and every output of the building.
				if (infoBuilding.maiResourceInput[(int)resourceType] > 0)
				{
					List<string> inputIcons = new List<string>();
					// The highlighted resource is placed first in the input list, and the loop
					// below skips it so it is not repeated.
					inputIcons.Add(GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL));
					for (OffworldInterfaces.ResourceType otherResource = (OffworldInterfaces.ResourceType)0; otherResource < this.mInfo.resourcesNum(); otherResource++)
					{
						if (otherResource != resourceType)
						{
							if (infoBuilding.maiResourceInput[(int)otherResource] > 0)
							{
								inputIcons.Add(GuiUtils.resourceIconAndText(otherResource, GuiUtils.IconSize.SMALL));
							}
						}
					}
					List<string> outputIcons = new List<string>();
					for (OffworldInterfaces.ResourceType otherResource = (OffworldInterfaces.ResourceType)0; otherResource < this.mInfo.resourcesNum(); otherResource++)
					{
						if (infoBuilding.maiResourceOutput[(int)otherResource] > 0)
						{
							outputIcons.Add(GuiUtils.resourceIconAndText(otherResource, GuiUtils.IconSize.SMALL));
						}
					}
		
					string inputList = GuiUtils.buildCommaAndList(inputIcons);
					string item = TEXT("TEXT_HUDINFO_BUILDING_CONSUMES_TO_PRODUCE",
						infoBuilding.meName.ToText(),
						inputList.ToText(),
						GuiUtils.buildCommaAndList(outputIcons).ToText()
					);

					processedBy.Add(item);
				}
			}
			// Each section, with its heading and preceding blank line, appears only when it has at
			// least one entry.
			if (producedBy.Count > 0)
			{
				sb.AppendLine();
				sb.AppendLine(TEXT("TEXT_HUDINFO_PRODUCED_BY"));
				foreach (string line in producedBy)
				{
					sb.AppendLine(line);
				}
			}
			if (processedBy.Count > 0)
			{
				sb.AppendLine();
				sb.AppendLine(TEXT("TEXT_HUDINFO_PROCESSED_BY"));
				foreach (string line in processedBy)
				{
					sb.AppendLine(line);
				}
			}
		}

		return new UIObjectCostInfo(title, subTitle, GuiUtils.ConvertToSolrovioLineEndings (sb.ToString ()), yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);

	}

	/// <summary>
	/// Tooltip for one resource's money gain or loss, using the same inclusion test as
	/// buildDebtInfo. When the test fails or the traded value is zero, the title is null and the
	/// description is empty.
	/// </summary>
	private UIObjectCostInfo buildResourceMoneyChangeInfo()
	{
		string title = null,
		subTitle = null, 
		descFormat = null,
		yesToolTip = null,
		noToolTip = null,
		yesDisable = null,
		noDisable = null, 
		disableToolTip = null;
		var sb = APP.PoolManager.AcquireScratchStringBuilder();
		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();
		OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType)this.mListener.getHighlightItemData1();
		OffworldInterfaces.InfoResource infoResource = this.mInfo.resource(resourceType);
		OffworldInterfaces.IPlayerClient playerClient = this.mGame.playerClient(this.APP.getActivePlayer());
		int resourceTraded = playerClient.getResourceTraded(resourceType);
		if ((resourceTraded < 0 && playerClient.getResourceStockpile(resourceType, true) == 0) || !infoResource.mbTrade)
		{
			int absTraded = Math.Abs(resourceTraded);
			if (absTraded != 0)
			{
				string moneyText = Utils.makeMoney(resourceTraded, true);
				// A positive value explains the extra revenue. A negative value explains the
				// shortfall, suggests producing the resource and notes that the loss is added to
				// debt.
				if (resourceTraded > 0)
				{
					title = TEXT("TEXT_HUDINFO_MAKING_MONEY_RESOURCE", moneyText.ToText (), infoResource.meName.ToText()); 
					sb.AppendLine(TEXT("TEXT_HUDINFO_EXTRA_RESOURCE_REVENUE", infoResource.meName.ToText (), moneyText.ToText ()));
					sb.AppendLine();
					sb.AppendLine(TEXT("TEXT_HUDINFO_EXTRA_RESOURCE_PAYOFF_DESCRIPTION"));
				}
				else
				{
					title = TEXT("TEXT_HUDINFO_LOSING_MONEY_RESOURCE", moneyText.ToText (), infoResource.meName.ToText ());
					sb.AppendLine(TEXT("TEXT_HUDINFO_CONSUMING_MORE_THAN_GENERATING" , infoResource.meName.ToText (), moneyText.ToText ()));
					sb.AppendLine();
					sb.AppendLine(TEXT("TEXT_HUDINFO_HELP_GENERATE_RESOURCE", infoResource.meName.ToText()));
					sb.AppendLine();
					sb.AppendLine(TEXT("TEXT_HUDINFO_LOSS_ADDED_TO_DEBT"));
				}
			}
		}

		return new UIObjectCostInfo(title, subTitle, GuiUtils.ConvertToSolrovioLineEndings (sb.ToString ()), yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);
	}

	/// <summary>
	/// Tooltip for a resource's market price. The title shows the current whole price. The body
	/// adds shortage and surplus notes from pending resource changes, then the buy/sell line, the
	/// offworld price and a general description.
	/// </summary>
	private UIObjectCostInfo buildResourcePriceInfo()
	{
		string title = null,
		       subTitle = null, 
		       descFormat = null,
		       yesToolTip = null,
		       noToolTip = null,
		       yesDisable = null,
		       noDisable = null, 
		       disableToolTip = null;
	
		var sb = APP.PoolManager.AcquireScratchStringBuilder();
		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();
		OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType)this.mListener.getHighlightItemData1();
		
		OffworldInterfaces.InfoResource infoResource = this.mInfo.resource(resourceType);
		string priceText = Utils.makeMoney(this.mGame.marketClient().getWholePrice(resourceType), false);
		title = TEXT("TEXT_HUDINFO_RESOURCE_IS_WORTH", infoResource.meName.ToText(), priceText.ToText());
		bool hasSurplus = false;
		bool hasShortage = false;
		foreach (OffworldInterfaces.ResourceChange change in this.mGame.getResourceChanges()) {
			if (change.meResource == resourceType) {
				// A change counts if it takes effect now (delay 0), or if the active player's HQ
				// has mbEarlyEventAnnounce. Example: a change of -10 with delay 3 is ignored
				// without that flag and marks a shortage with it.
				if (change.miDelay == 0 || (this.APP.activePlayerClient ().getHQ () != OffworldInterfaces.HQType.NONE && this.APP.infos ().HQ (this.APP.activePlayerClient ().getHQ ()).mbEarlyEventAnnounce)) {
					if (change.miChange > 0) {
						hasSurplus = true;
					} else if (change.miChange < 0) {
						hasShortage = true;
					}
				}
			}
		}
		// Both flags can be set from different changes. In that case the shortage line is printed
		// before the surplus line.
		if (hasShortage)
		{
			sb.AppendLine(TEXT("TEXT_HUDINFO_SHORTAGE_OF_RESOURCE" , GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL).ToText ()));
		}
		if (hasSurplus)
		{
			sb.AppendLine(TEXT("TEXT_HUDINFO_SURPLUS_OF_RESOURCE", GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL).ToText()));
		}

		sb.AppendLine(TEXT("TEXT_HUDINFO_BUY_SELL_RESOURCE", 
			GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL).ToText(),
			priceText.ToText()
		));

		// The offworld price is converted directly with ToText, while the local price goes through
		// Utils.makeMoney.
		sb.AppendLine(TEXT("TEXT_HUDINFO_OFFWORLD_PRICE" , this.mGame.marketClient().getWholeOffworldPrice(resourceType).ToText()));
		sb.AppendLine();
		sb.AppendLine(TEXT("TEXT_HUDINFO_BUY_SELL_RESOURCE_DESCRIPTION"));	

		return new UIObjectCostInfo(title, subTitle, GuiUtils.ConvertToSolrovioLineEndings (sb.ToString ()), yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);
		
	}

	/// <summary>
	/// Tooltip for the player's stockpile of a resource. The title shows the comma-formatted whole
	/// stockpile, and mbTrade chooses between the trade and stockpile description templates, which
	/// are passed through without line-ending conversion.
	/// </summary>
	private UIObjectCostInfo buildResourceQuantityInfo()
	{
		string title = null,
		       subTitle = null, 
		       descFormat = null,
		       yesToolTip = null,
		       noToolTip = null,
		       yesDisable = null,
		       noDisable = null, 
		       disableToolTip = null;
	
		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();
		
		OffworldInterfaces.IPlayerClient playerClient = this.mGame.playerClient(this.APP.getActivePlayer());
		OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType)this.mListener.getHighlightItemData1();
		
		OffworldInterfaces.InfoResource infoResource = this.mInfo.resource(resourceType);
		int wholeResourceStockpile = playerClient.getWholeResourceStockpile(resourceType, true);
		title = TEXT("TEXT_HUDINFO_RESOURCE_QUANTITY_TITLE",Utils.addCommas(wholeResourceStockpile).ToText (), infoResource.meName.ToText ());
		if (infoResource.mbTrade)
		{
			descFormat = TEXT("TEXT_HUDINFO_RESOURCE_QUANTITY_TRADE", Utils.addCommas(wholeResourceStockpile).ToText (), GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL).ToText());
		}
		else
		{
			descFormat = TEXT("TEXT_HUDINFO_RESOURCE_QUANTITY_STOCKPILE", Utils.addCommas(wholeResourceStockpile).ToText (), GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL).ToText());
		}

		return new UIObjectCostInfo(title, subTitle, descFormat, yesToolTip, noToolTip, yesDisable, noDisable, disableToolTip, requirements);
	}
}
