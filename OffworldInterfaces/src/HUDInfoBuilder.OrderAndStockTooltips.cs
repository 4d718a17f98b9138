/*
 * Builds the data behind HUD hover tooltips for orders and stock actions: patents, espionage,
 * resource launches, black-market purchases and cooldown, HQ founding, buying or selling shares,
 * share ownership, special-building selection and tile claims. Most builders read the hovered
 * item's enum value from mListener.getHighlightItemData1, look up static data through mInfo and
 * live state through mGame or APP, and fill a fixed set of strings plus a list of
 * UIRequirementInfo rows. Each builder packs these into a new UIObjectCostInfo. Fields left null
 * are passed through as null. State tags such as "notAfford", "blocked" and "checked" are plain
 * strings handed to the UI. The patent and launch builders share buildResourceRequirements, which
 * receives the cost state and error by ref after the builder has set its own values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

public partial class HUDInfoBuilder : TextHelpers
{
    #region Build Costs
    // creates the UIObjectCostInfo class
    private UIObjectCostInfo buildPatentCostInfo()
    {
      // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        string strDescription = null;
        // Pooled scratch builder that collects description lines; its text is converted with
        // ConvertToSolrovioLineEndings when the result is built.
        StringBuilder strBuilderDescriptionPlus = APP.PoolManager.AcquireScratchStringBuilder();
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> Requirements = new List<UIRequirementInfo>();

        // Active player's client, named history here; it supplies patent availability, patent cost
        // and current money.
        OffworldInterfaces.IPlayerClient history = mGame.playerClient(APP.getActivePlayer());
        // The hovered item's first data value carries the PatentType enum for this tooltip.
        OffworldInterfaces.PatentType meType = (OffworldInterfaces.PatentType)mListener.getHighlightItemData1();
        OffworldInterfaces.InfoPatent Patent = mInfo.patent(meType);

        //Title and Description
        strTitle = TEXT("TEXT_HUDINFO_PATENT", Patent.meName.ToText());

        //Error
        OffworldInterfaces.PlayerType otherPlayer = mGame.getPatentPlayer(meType);
        // The error appears only when another holder is recorded and the patent is also
        // unavailable to the active player; a recorded holder alone does not block.
        if (otherPlayer != OffworldInterfaces.PlayerType.NONE && !history.isPatentAvailable(meType))
        {
            // The owner's display name comes from that player's own client, not from the active
            // player's.
            strError = TEXT("TEXT_HUDINFO_ALREADY_PATENTED", mGame.playerClient(otherPlayer).getNameText());
        }

        strBuilderDescriptionPlus.AppendLine(HUDHelpText.BuildPatentInfo(meType));

        // Turns are the patent's base time divided by the active player's patent order rate using
        // integer division, then converted to seconds. For example, miTime 100 at rate 4 gives 25
        // turns. The rate must be nonzero.
        strBuilderDescriptionPlus.AppendLine(TEXT("TEXT_HUDINFO_PATENT_TIME", Utils.getSecondsFromTurns(Patent.miTime / APP.activePlayerClient().getOrderRate(OffworldInterfaces.OrderType.PATENT), APP.gameClient()).ToText()));

        // These titles are fixed labels; the values under them are filled below.
        strRequirementsTitle = TEXT("TEXT_HUDINFO_REQUIREMENTS_TITLE");
        strTotalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");

        var infos = APP.infos();
        var rules = infos.rulesSet(mGame.getRulesSet());
        // When the rules set has mbNoAutoBuy, no money cost is computed, so strTotalCost stays
        // null and the requirement rows carry the whole cost.
        if (!rules.mbNoAutoBuy)
        {
            int cost = history.getPatentCost(meType);
            strTotalCost = Utils.makeMoney(cost);

            // Money equal to the cost counts as affordable; only a strict shortfall sets
            // notAfford.
            if (history.getMoney() < cost)
            {
                strTotalCostState = "notAfford";
            }
        }

        //Requirement Rows
        List<UIRequirementInfo> resourceRequirements = buildResourceRequirements(Patent.maiResourceCost, ref strTotalCostState, ref strError);
        // The state and error are passed by ref, so any value the helper writes replaces the money
        // state and the ownership error set above.
        Requirements.AddRange(resourceRequirements);

        // The subtitle is null. The description is the pooled builder's text with its line endings
        // converted for the UI.
        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            null,
            GuiUtils.ConvertToSolrovioLineEndings(strBuilderDescriptionPlus.ToString()),
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            Requirements
        );

        return objectCostInfo;
    }

    private UIObjectCostInfo buildEspionageCostInfo()
    {
        // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        string strSubTitle = null;
        string strDescription = null;
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> Requirements = new List<UIRequirementInfo>();

        // Active player's client, used here only for the money check.
        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());
        // The hovered item's first data value is the EspionageType shown in this tooltip.
        OffworldInterfaces.EspionageType meType = (OffworldInterfaces.EspionageType)mListener.getHighlightItemData1();
        OffworldInterfaces.InfoEspionage Espionage = mInfo.espionage(meType);

        //Title, Description, and Discovery Percentage
        strTitle = TEXT(Espionage.meName);
        // The whole body text comes from the listener's help-text object rather than being built
        // line by line here.
        strDescription = mListener.getHelpText().buildHelpEspionage(meType);

        //Description Complete
        strSubTitle = null;

        // No requirements title is set and the list stays empty, so this tooltip shows only the
        // description and cost.
        strTotalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");

        // The cost is asked of the active player's client, so it reflects that player's current
        // pricing.
        int cost = mGame.playerClient(APP.getActivePlayer()).getEspionageCost(meType);
        strTotalCost = Utils.makeMoney(cost);

        // A strict shortfall marks the total unaffordable; exact money passes.
        if (player.getMoney() < cost)
        {
            strTotalCostState = "notAfford";
        }

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            strSubTitle,
            strDescription,
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            Requirements
        );

        return objectCostInfo;
    }

    private UIObjectCostInfo buildLaunchCostInfo()
    {
        // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        string strSubTitle = null;
        string strDescription = null;
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> Requirements = new List<UIRequirementInfo>();

        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());
        // The hovered item's first data value is the ResourceType being launched.
        OffworldInterfaces.ResourceType meType = (OffworldInterfaces.ResourceType)mListener.getHighlightItemData1();
        OffworldInterfaces.InfoResource Resource = mInfo.resource(meType);

        //Title, Description, and Discovery Percentage
        strTitle = TEXT("TEXT_HUDINFO_LAUNCH_TITLE", mInfo.resource(meType).miLaunchQuantity.ToText(), mInfo.resource(meType).meName.ToText());
        // The title and description take the same two arguments: the fixed launch quantity and the
        // resource name.
        strDescription = TEXT("TEXT_HUDINFO_LAUNCH_DESCRIPTION", mInfo.resource(meType).miLaunchQuantity.ToText(), mInfo.resource(meType).meName.ToText());

        //Description Complete
        strSubTitle = null;

        strRequirementsTitle = TEXT("TEXT_HUDINFO_REQUIREMENTS_TITLE");
        // The total section is labelled as revenue, so strTotalCost below holds money received
        // from the launch, not money spent.
        strTotalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_REVENUE_TITLE");

        //Total cost is required for all requirements, so calculate it prior to adding requirements
        strTotalCost = Utils.makeMoney(player.getLaunchRevenue(meType));

        //Requirement Rows
        string strRequirementState = null;
        string strRequirementIcon = null;
        // The row label is the resource icon and name at small size.
        string strRequirement = GuiUtils.resourceIconAndText(meType, GuiUtils.IconSize.SMALL);
        string strQuantity = null;
        string strSurplus = null;

        int required = mInfo.resource(meType).miLaunchQuantity;
        // The active player's whole-unit stockpile of the launched resource is compared against
        // the fixed launch quantity.
        int actual = player.getWholeResourceStockpile(meType, true);

        // The shown amount is clamped so the row never reads above the requirement. For example,
        // stock 25 with 10 required displays "10 / 10".
        int shownActual = Math.Min(actual, required);

        // Because shownActual never exceeds required, this branch runs exactly when the raw
        // stockpile is short.
        if (shownActual < required)
        {
            // A shortfall marks the quantity cell, the overall total and the row itself, and sets
            // the launch error.
            strQuantity = "notAfford";
            strTotalCostState = "notAfford";
            strError = TEXT("TEXT_HUDINFO_NEEDED_TO_LAUNCH", mInfo.resource(meType).miLaunchQuantity.ToText(), mInfo.resource(meType).meName.ToText());
            strRequirementState = "blocked";
        }
        else
        {
            // With enough stock the row is ticked and no error is set here.
            strRequirementState = "checked";
        }

        // The resource's current rate feeds the rate column. For example, +3 is tagged positive,
        // -2 negative, and 0 gets no tag.
        int rateDifference = player.getResourceRate(meType);
        string strRateChange = Utils.getRateString(rateDifference);
        string strRateChangeState = rateDifference == 0 ? null : (rateDifference > 0 ? "positive" : "negative");

        // The row argument order is: state, label, "actual / required" text, quantity state,
        // surplus (null here), rate text and rate state.
        Requirements.Add(new UIRequirementInfo(strRequirementState, strRequirement, shownActual + " / " + required, strQuantity, strSurplus, strRateChange, strRateChangeState));

        // Per-resource launch costs are indexed by ResourceType value, the same shape the patent
        // builder passes from maiResourceCost.
        List<int> buildResources = new List<int>();

        // Walks every resource enum value from 0 up to resourcesNum, so each index of the list
        // matches its resource.
        for (OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType)0; resourceType < mInfo.resourcesNum(); ++resourceType)
        {
            buildResources.Add(mInfo.resource(resourceType).miLaunchCost);
        }

        //Requirement Rows
        List<UIRequirementInfo> resourceRequirements = buildResourceRequirements(buildResources, ref strTotalCostState, ref strError);
        // Launch-cost rows follow the stockpile row. The helper may overwrite the state and error
        // set by the stockpile check.
        Requirements.AddRange(resourceRequirements);
   
        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            strSubTitle,
            strDescription,
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            Requirements
        );

        return objectCostInfo;
    }

    private UIObjectCostInfo buildBlackMarketCostInfo()
    {
        // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        string strSubTitle = null;
        string strDescription = null;
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> Requirements = new List<UIRequirementInfo>();

        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());
        // The hovered item's first data value is the BlackMarketType being bought.
        OffworldInterfaces.BlackMarketType buy = (OffworldInterfaces.BlackMarketType)mListener.getHighlightItemData1();
        OffworldInterfaces.InfoBlackMarket tradeItem = mInfo.blackMarket(buy);

        //Title, Description, and Discovery Percentage
        strTitle = TEXT("TEXT_HUDINFO_PURCHASE_BLACKMARKET_ITEM", tradeItem.meName.ToText());

        //Description
        strDescription = mListener.getHelpText().buildHelpBlackMarket();

        //Description Complete
        strSubTitle = null;

        // Only the requirements title is set; strTotalCostTitle stays null, so the cost appears
        // without a label.
        strRequirementsTitle = TEXT("TEXT_HUDINFO_REQUIREMENTS_TITLE");

        // Turns until the black market reopens; any positive value adds a blocked row ahead of the
        // other checks.
        int timeUntilBlackMarketOpen = player.getBlackMarketTime();
        if (timeUntilBlackMarketOpen > 0)
        {
            string strBlackMarketState = null;
            string strBlackMarketRequirement = null;
            string strBlackMarketTotalCostState = null;
            string strBlackMarketError = null;

            // This row uses its own locals, so it never changes the tooltip's overall state or
            // error.
            strBlackMarketRequirement = TEXT("TEXT_HUDINFO_BLACKMARKET_OPEN");
            strBlackMarketState = "blocked";

            //Description
            strBlackMarketError = TEXT("TEXT_HUDINFO_BLACKMARKET_TIME_UNTIL_OPEN", Utils.getSecondsFromTurns(timeUntilBlackMarketOpen, mGame).ToText());
            // This tag goes into the row's quantity-state slot, and the reopen text goes into the
            // slot after it.
            strBlackMarketTotalCostState = "notAfford";

            Requirements.Add(new UIRequirementInfo(strBlackMarketState, strBlackMarketRequirement, null, strBlackMarketTotalCostState, strBlackMarketError, null, null));
        }

     
        // The bond check applies only to items that carry a sabotage type.
        if (APP.infos().blackMarket(buy).meSabotage != OffworldInterfaces.SabotageType.NONE)
        {
            // When the player's current bond rating has mbNoBlackMarketSabotage set, a blocked row
            // naming that rating is added.
            if (APP.infos().bond(player.getBondRating()).mbNoBlackMarketSabotage)
            {
                string strBlackMarketSabotageState = null;
                string strBlackMarketSabotageRequirement = null;
                string strBlackMarketSabotageTotalCostState = null;
                string strBlackMarketSabotageError = null;

                // The bond rating's name is looked up again from the player's current rating to
                // fill the row text.
                strBlackMarketSabotageRequirement = TEXT("TEXT_HUDINFO_BLACKMARKET_BOND_RATING", APP.infos().bond(player.getBondRating()).meName.ToText());
                strBlackMarketSabotageState = "blocked";

                // This row's error local is never assigned, so null is passed in that slot.
                strBlackMarketSabotageTotalCostState = "notAfford";

                Requirements.Add(new UIRequirementInfo(strBlackMarketSabotageState, strBlackMarketSabotageRequirement, null, strBlackMarketSabotageTotalCostState, strBlackMarketSabotageError, null, null));
            }
        }

        // The money check runs even when rows above are blocked. Those rows do not feed into
        // strTotalCostState.
        int cost = player.getBlackMarketCost(buy);
        strTotalCost = Utils.makeMoney(cost);

        if (player.getMoney() < cost)
        {
            strTotalCostState = "notAfford";
        }

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            strSubTitle,
            strDescription,
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            Requirements
        );

        return objectCostInfo;
    }

	private UIObjectCostInfo buildBlackMarketCooldownInfo()
	{
		// Declare all the info outright, the job is cleaner this way
		string strTitle = null;
		string strDescription = null;
		StringBuilder strBuilderDescription = APP.PoolManager.AcquireScratchStringBuilder();
		string strRequirementsTitle = null;
		string strTotalCostTitle = null;
		string strTotalCost = null;
		string strTotalCostState = null;
		string strError = null;

		List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();

		// Uses the active player's client directly; this tooltip takes nothing from the hovered
		// item.
		OffworldInterfaces.IPlayerClient player = APP.activePlayerClient();
	
		//Title, Description, and Discovery Percentage
		int blackMarketOpenTime = player.getBlackMarketTime();
		// A positive remaining time means the market is closed, which gives the closed title and
		// two description lines; zero or less means open.
		if ( blackMarketOpenTime > 0 )
		{
			strTitle = TEXT( "TEXT_HUDINFO_BLACKMARKET_CLOSED_TITLE" );
			// The reopen line gets the raw turn count, with no conversion to seconds.
			strBuilderDescription.AppendLine( TEXT( "TEXT_HUDINFO_BLACKMARKET_REOPEN_DESCRIPTION", blackMarketOpenTime.ToText() ) );
			strBuilderDescription.AppendLine( TEXT( "TEXT_HUDINFO_BLACKMARKET_CLOSED_DESCRIPTION" ) );

		}
		else
		{
			strTitle = TEXT( "TEXT_HUDINFO_BLACKMARKET_OPEN_TITLE" );
			strBuilderDescription.AppendLine( TEXT( "TEXT_HUDINFO_BLACKMARKET_OPEN_DESCRIPTION" ) );
		}

		// The cost fields and requirements stay empty, so only the title and description show.
		UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
		(
			strTitle,
			null,
			strBuilderDescription.ToString(),
			strRequirementsTitle,
			strTotalCostTitle,
			strTotalCost,
			strTotalCostState,
			strError,
			requirements
		);

		return objectCostInfo;
	}

	private UIObjectCostInfo buildFoundInfo()
    {
        // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        string strSubTitle = null;
        string strDescription = null;
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> Requirements = new List<UIRequirementInfo>();

        // The hovered item's first data value is the HQType being previewed.
        OffworldInterfaces.HQType meType = (OffworldInterfaces.HQType)mListener.getHighlightItemData1();

        OffworldInterfaces.InfoHQ HQ = mInfo.HQ(meType);

        strTitle = TEXT(HQ.meName);
        // The body starts with the HQ's bonus text, and the base-resource line is appended after
        // it.
        strDescription = TEXT(HQ.meBonusText);

        // The base-resource line is wrapped in a span with the baseResource class so the UI can
        // style it apart from the bonus text.
        strDescription += "<span class='baseResource'>";
        // The base resource is rendered as a small icon with its name.
        strDescription += TEXT("TEXT_HUDINFO_BASE_RESOURCE", GuiUtils.resourceIconAndText(mInfo.HQ(meType).meBaseResource, GuiUtils.IconSize.SMALL).ToText());
        strDescription += "</span>";

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            strSubTitle,
            strDescription,
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            Requirements
        );

        return objectCostInfo;
    }

    private UIObjectCostInfo buildBuyStockInfo()
    {
        // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        StringBuilder strBuilderDescription = APP.PoolManager.AcquireScratchStringBuilder();
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();

        bool bBuyAll = false;
        // Holding either Shift key switches the tooltip to the buyout view. The input is read at
        // build time, so the view follows the keys as of the last rebuild.
        if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftShift) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightShift))
        {
            bBuyAll = true;
        }

        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());
        // The hovered item's first data value is the player whose stock is targeted; it may be the
        // active player.
        OffworldInterfaces.PlayerType meType = (OffworldInterfaces.PlayerType)mListener.getHighlightItemData1();

        OffworldInterfaces.IPlayerClient targetPlayer = mGame.playerClient(meType);

        strTotalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");


        //Title, Description, and Discovery Percentage
        int cost = -1;
        // A plain share purchase is shown only when the target still has shares available and
        // Shift is not held.
        if (targetPlayer.getSharesAvailable() > 0 && !bBuyAll)
        {
            // Buying your own stock uses its own title and description; other players are named in
            // the text.
            if (APP.getActivePlayer() == meType)
            {
                strTitle = TEXT("TEXT_HUDINFO_BUY_YOUR STOCK_TITLE");
                strBuilderDescription.AppendLine(TEXT("TEXT_HUDINFO_BUY_YOUR STOCK_DESCRIPTION", mInfo.Globals.SHARE_PURCHASE_SIZE.ToText()));
            }
            else
            {
                strTitle = TEXT("TEXT_HUDINFO_BUY_PLAYER_STOCK_TITLE", targetPlayer.getNameText());
                strBuilderDescription.AppendLine(TEXT("TEXT_HUDINFO_BUY_PLAYER_STOCK_DESCRIPTION", mInfo.Globals.SHARE_PURCHASE_SIZE.ToText(), targetPlayer.getNameText()));
            }

            // The hotkey line names the Shift key that switches to the buyout view.
            strBuilderDescription.AppendLine(TEXT("TEXT_HUDINFO_BUYOUT_HOTKEY", KeycodeDictionary.GetKeyCodeString(UnityEngine.KeyCode.LeftShift).ToText()));

            // Here the cost is the price of a single share purchase.
            cost = targetPlayer.getSharePrice();
            strTotalCost = Utils.makeMoney(cost);
        }
        else if (APP.getActivePlayer() == meType && targetPlayer.getSharesOwned(APP.getActivePlayer()) == mGame.getInitialShares())
        {
            // Reached when no shares are available or Shift is held, and the active player already
            // owns all of their initial shares, so there is nothing left to buy.
            strTitle = TEXT("TEXT_HUDINFO_OWN_ALL_YOUR_STOCK_TILE");
            strBuilderDescription.AppendLine(TEXT("TEXT_HUDINFO_OWN_ALL_YOUR_STOCK_DESCRIPTION"));
            // The cost title is cleared and cost stays -1, so no total shows and the affordability
            // test below cannot fire.
            strTotalCostTitle = null;
        }
        else
        {
            // Buyout branch: reached when shares are not available or Shift is held, unless the
            // own-all case above matched.
            if (APP.getActivePlayer() == meType)
            {
                strTitle = TEXT("TEXT_HUDINFO_BUYOUT_YOURSELF_TITLE");
                strBuilderDescription.AppendLine(TEXT("TEXT_HUDINFO_BUYOUT_YOURSELF_DESCRIPTION"));
            }
            else
            {
                strTitle = TEXT("TEXT_HUDINFO_BUYOUT_PLAYER_TITLE", targetPlayer.getNameText());
                strBuilderDescription.AppendLine(TEXT("TEXT_HUDINFO_BUYOUT_PLAYER_DESCRIPTION", targetPlayer.getNameText()));
            }

            // The buyout price comes from the active player's client for the target player.
            cost = mGame.playerClient(APP.getActivePlayer()).getTotalBuyoutPrice(meType);
            strTotalCost = Utils.makeMoney(cost);
        }

        // A cost of -1 from the own-all branch never exceeds money, so no notAfford is set in that
        // case.
        if (cost > player.getMoney())
        {
            strTotalCostState = "notAfford";
        }

        // The cooldown error is checked in every branch and does not depend on affordability.
        if (player.isBuySharesInCooldown(meType))
        {
            strError = TEXT("TEXT_HUDINFO_WAIT_FOR_STOCK_ORDER");
        }
        
        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            null,
            GuiUtils.ConvertToSolrovioLineEndings(strBuilderDescription.ToString()),
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            requirements
        );

        return objectCostInfo;
    }

    private UIObjectCostInfo buildSellStockInfo()
    {
        // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        string strDescription = null;
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();

        // The selecting player is the active player; the target comes from the hovered item.
        OffworldInterfaces.PlayerType eSelectingPlayer = APP.getActivePlayer();
        OffworldInterfaces.IPlayerClient player = mGame.playerClient(eSelectingPlayer);
        OffworldInterfaces.PlayerType meType = (OffworldInterfaces.PlayerType)mListener.getHighlightItemData1();

        OffworldInterfaces.IPlayerClient targetPlayer = mGame.playerClient(meType);

        // The sale price is computed before any checks, so it shows even when nothing can be sold.
        strTotalCost = Utils.makeMoney(player.getSellSharePrice(meType));
        strTotalCostTitle = TEXT("TEXT_HUDINFO_SALE_PRICE_TITLE");

        //Title, Description, and Discovery Percentage
        if (eSelectingPlayer == meType)
        {
            strTitle = TEXT("TEXT_HUDINFO_SELL_YOUR_STOCK_TITLE");
            strDescription = TEXT("TEXT_HUDINFO_SELL_YOUR_STOCK_DESCRIPTION", mInfo.Globals.SHARE_PURCHASE_SIZE.ToText());
        }
        else
        {
            strTitle = TEXT("TEXT_HUDINFO_SELL_PLAYER_STOCK_TITLE", targetPlayer.getNameText());
            strDescription = TEXT("TEXT_HUDINFO_SELL_PLAYER_STOCK_DESCRIPTION", mInfo.Globals.SHARE_PURCHASE_SIZE.ToText(), targetPlayer.getNameText());
        }

        //Description Complete
        int ownedShares = player.getSharesOwned(meType);
        // Owning zero or fewer shares sets both the error and the notAfford state.
        if (ownedShares <= 0)
        {
            strError = TEXT("TEXT_HUDINFO_MUST_OWN_SHARES");
            strTotalCostState = "notAfford";
        }
        else
        {
            // The cooldown error is checked only when shares are owned. It uses the same
            // buy-shares cooldown query as the buy tooltip.
            if (player.isBuySharesInCooldown(meType))
            {
                strError = TEXT("TEXT_HUDINFO_WAIT_FOR_STOCK_ORDER");
            }
        }

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            null,
            strDescription,
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            requirements
        );
        return objectCostInfo;
    }

    private UIObjectCostInfo buildStockInfo()
    {
        // The hovered item's second data value picks the mode: positive gives the buy tooltip;
        // zero or negative gives the sell tooltip.
        if (mListener.getHighlightItemData2() > 0)
        {
            return buildBuyStockInfo();
        }
        else
        {
            return buildSellStockInfo();
        }
    }

    private UIObjectCostInfo buildStockLineInfo()
    {
        // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        StringBuilder strBuilderDescription = APP.PoolManager.AcquireScratchStringBuilder();
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();

        OffworldInterfaces.PlayerType eSelectingPlayer = APP.getActivePlayer();
        // The player whose stock line is hovered.
        OffworldInterfaces.PlayerType eTargetPlayer = (OffworldInterfaces.PlayerType)mListener.getHighlightItemData1();
        OffworldInterfaces.IPlayerClient TargetPlayer = mGame.playerClient(eTargetPlayer);

        //Title, Description, and Discovery Percentage
        if (eSelectingPlayer == eTargetPlayer)
        {
            strTitle = TEXT("TEXT_HUDINFO_YOUR_STOCK_TITLE");
        }
        else
        {
            strTitle = TEXT("TEXT_HUDINFO_PLAYERS_STOCK_TITLE", TargetPlayer.getNameText());
        }

        strBuilderDescription.AppendLine(TEXT("TEXT_HUDINFO_CONTROL_PLAYER_DESCRIPTION"));
        // The filter is lazy, so Count() and the foreach below each run it again over all player
        // clients.
        IEnumerable<OffworldInterfaces.IPlayerClient> OwningPlayerEnumerator = mGame.getPlayerClientAll().Where(loopPlayer => loopPlayer.getSharesOwned(eTargetPlayer) > 0);
        if (OwningPlayerEnumerator.Count() == 0)
        {
            // With no holders, a single line says that no one owns the target's stock.
            strBuilderDescription.AppendLine(TEXT("TEXT_HUDINFO_NO_ONE_OWNS_PLAYERS_STOCK", TargetPlayer.getNameText()));
        }
        else
        {
            foreach(OffworldInterfaces.IPlayerClient OwningPlayer in OwningPlayerEnumerator)
            {
                // The shares shown are the held count times SHARE_PURCHASE_SIZE. For example, 3
                // held with a size of 10 reads as 30. The holder's name is colorized by player.
                strBuilderDescription.AppendLine(TEXT("TEXT_HUDINFO_SHARES_OWNED_BY_PLAYER", (OwningPlayer.getSharesOwned(eTargetPlayer) * mInfo.Globals.SHARE_PURCHASE_SIZE).ToText(), GuiUtils.colorizeName(OwningPlayer.getPlayer()).ToText()));
            }
        }

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            null,
            GuiUtils.ConvertToSolrovioLineEndings(strBuilderDescription.ToString()),
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            requirements
        );

        return objectCostInfo;
    }

    private UIObjectCostInfo buildSpecialBuildingSelectInfo()
    {
        // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        StringBuilder strBuilderDescription = APP.PoolManager.AcquireScratchStringBuilder();
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();

        // The hovered item's first data value is the BuildingType being selected.
        OffworldInterfaces.InfoBuilding Building = mInfo.building((OffworldInterfaces.BuildingType)mListener.getHighlightItemData1());
        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());

		strTitle = TEXT(Building.meName);
        
        // The building's class gives the order type whose queued orders are listed under the
        // selection line.
        OffworldInterfaces.OrderType orderType = mInfo.buildingClass(Building.meClass).meOrderType;

        // A second pooled builder collects the order lines so they can be placed after the
        // selection line.
        var builder = APP.PoolManager.AcquireScratchStringBuilder();
        // Each queued order of that type is listed. Order types not matched in the switch add
        // nothing.
        foreach (OffworldInterfaces.OrderInfo order in player.getOrderInfos(orderType))
        {
            switch (order.meType)
            {
                case OffworldInterfaces.OrderType.PATENT:
                    // Each countdown divides the order's remaining time by the active player's
                    // rate for that order type, with integer division, then converts the result to
                    // seconds.
                    builder.AppendLine(TEXT("TEXT_HUDINFO_PATENT_ORDER_TIME", mInfo.patent
                        ((OffworldInterfaces.PatentType)order.miData).meName.ToText(),
                        Utils.getSecondsFromTurns(order.miTime / APP.activePlayerClient().getOrderRate(OffworldInterfaces.OrderType.PATENT), APP.gameClient()).ToText()));
                    break;

                case OffworldInterfaces.OrderType.RESEARCH:
                    builder.AppendLine(TEXT("TEXT_HUDINFO_RESEARCH_ORDER_TIME", mInfo.technology((OffworldInterfaces.TechnologyType)order.miData).meName.ToText(), Utils.getSecondsFromTurns(order.miTime / APP.activePlayerClient().getOrderRate(OffworldInterfaces.OrderType.RESEARCH), APP.gameClient()).ToText()));
                    break;

                case OffworldInterfaces.OrderType.ESPIONAGE:
                    builder.AppendLine(TEXT("TEXT_HUDINFO_ESPIONAGE_ORDER_TIME", mInfo.espionage((OffworldInterfaces.EspionageType)order.miData).meName.ToText(), Utils.getSecondsFromTurns(order.miTime / APP.activePlayerClient().getOrderRate(OffworldInterfaces.OrderType.ESPIONAGE), APP.gameClient()).ToText()));
                    break;

                case OffworldInterfaces.OrderType.LAUNCH:
                    // A launch order shows a countdown when it is real or its time still equals
                    // the global LAUNCH_TIME. Otherwise it shows a retrying line with the resource
                    // name only.
                    if (order.mbReal || order.miTime == APP.infos().Globals.LAUNCH_TIME)
                    {
                        builder.AppendLine(TEXT("TEXT_HUDINFO_LAUNCH_ORDER_TIME", mInfo.resource((OffworldInterfaces.ResourceType)order.miData).meName.ToText(), Utils.getSecondsFromTurns(order.miTime / APP.activePlayerClient().getOrderRate(OffworldInterfaces.OrderType.LAUNCH), APP.gameClient()).ToText()));
                    }
                    else
                    {
                        builder.AppendLine(TEXT("TEXT_HUDINFO_LAUNCH_ORDER_RETRYING", mInfo.resource((OffworldInterfaces.ResourceType)order.miData).meName.ToText()));
                    }
                    break;
            }
        }
        
        strBuilderDescription.AppendLine(TEXT("TEXT_HUDINFO_WILL_SELECT_BUILDING", Building.meName.ToText()));
        // The order list is appended with AppendLine, so a trailing line break is added even when
        // no orders matched.
        strBuilderDescription.AppendLine(builder.ToString());

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            null,
            GuiUtils.ConvertToSolrovioLineEndings(strBuilderDescription.ToString()),
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            requirements
        );

        return objectCostInfo;
    }


    private UIObjectCostInfo buildClaimTileInfo()
    {
        // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        string strDescription = null;
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();

        // Active player's client, read only for the claim count.
        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());

        //Title, Description, and Discovery Percentage	
        strTitle = TEXT("TEXT_HUDINFO_CLAIM_THIS_TILE_TITLE");
        strDescription = TEXT("TEXT_HUDINFO_CLAIM_THIS_TILE_DESCRIPTION");

        //Description Complete
        strRequirementsTitle = TEXT("TEXT_HUDINFO_REQUIREMENTS_TITLE");

        OffworldInterfaces.HelpInfo helpInfo = new OffworldInterfaces.HelpInfo();
        if (helpInfo.strHelp != string.Empty)
        {
            strError = helpInfo.strHelp;
        }
            
        // The single requirement row is ticked when the player has at least one claim and blocked
        // otherwise; this tooltip sets no matching error.
        requirements.Add(new UIRequirementInfo(player.getClaims() > 0 ? "checked" : "blocked", TEXT("TEXT_HUDINFO_CLAIM_REQUIREMENT"), null, null, null, null, null));
        

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            null,
            strDescription,
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            requirements
        );

        return objectCostInfo;
    }

    private UIObjectCostInfo buildClaimInfo()
    {
        // Declare all the info outright, the job is cleaner this way
        string strTitle = null;
        StringBuilder strBuilderDescription = APP.PoolManager.AcquireScratchStringBuilder();
        string strRequirementsTitle = null;
        string strTotalCostTitle = null;
        string strTotalCost = null;
        string strTotalCostState = null;
        string strError = null;

        List<UIRequirementInfo> requirements = new List<UIRequirementInfo>();

        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());
        //Title, Description, and Discovery Percentage
        strTitle = TEXT("TEXT_HUDINFO_CLAIM_A_TILE_TITLE");
        // With zero claims, the upgrade hint is placed before the general description.
        if (player.getClaims() == 0)
        {
			strBuilderDescription.AppendLine( TEXT("TEXT_HUDINFO_UPGRADE_TO_GET_CLAIMS"));
		}

		strBuilderDescription.AppendLine( TEXT("TEXT_HUDINFO_CLAIM_A_TILE_DESCRIPTION"));

        // The remaining-claims line appears only when at least one claim is left.
        if (player.getClaims() > 0)
        {
			strBuilderDescription.AppendLine( TEXT("TEXT_HUDINFO_CLAIMS_REMAINING", player.getClaims().ToText()));

        }

        strRequirementsTitle = TEXT("TEXT_HUDINFO_REQUIREMENTS_TITLE");

        string strState = null;
        // At least one claim ticks the requirement. Otherwise the row is blocked and the tooltip's
        // error tells the player to upgrade their HQ.
        if (player.getClaims() > 0)
        {
            strState = "checked";
        }
        else
        {
            strState = "blocked";
            strError = TEXT("TEXT_HUDINFO_UPGRADE_YOUR_HQ");
        }
        // The requirement row uses the same label text as the claim-tile tooltip.
        requirements.Add(new UIRequirementInfo(strState, TEXT("TEXT_HUDINFO_CLAIM_REQUIREMENT"), null, null, null, null, null));

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo
        (
            strTitle,
            null,
            GuiUtils.ConvertToSolrovioLineEndings(strBuilderDescription.ToString()),
            strRequirementsTitle,
            strTotalCostTitle,
            strTotalCost,
            strTotalCostState,
            strError,
            requirements
        );

        return objectCostInfo;
    }

	#endregion
}
