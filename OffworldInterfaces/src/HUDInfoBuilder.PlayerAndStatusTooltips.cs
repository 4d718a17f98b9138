/*
 * Builds the tooltip payloads (UIObjectCostInfo) for HUD elements the player hovers: player
 * summaries, HQ ownership, toggles, sabotage, tile and building states, queued orders and the
 * building power toggle. Each builder starts with the same nine fields set to null or an empty
 * requirement list and fills only the title and description; the toggle-off builder also fills the
 * slot after requirements. What is hovered comes from mListener (highlight data 1 and 2, the
 * building toggle and the selected building). Live state is read from mGame and fixed definitions
 * from mInfo. Builders that assemble several lines use a pooled scratch StringBuilder and pass the
 * result through GuiUtils.ConvertToSolrovioLineEndings, while single-string builders pass their
 * text unchanged. The builders do not call one another and share no state beyond these fields.
 */
using System.Collections.Generic;

public partial class HUDInfoBuilder : TextHelpers {

    /// <summary>
    /// Builds the player summary tooltip for the player index in highlight data 1. It adds a name
    /// header, the player's patents, a holdings breakdown, debt details when there is debt, and the
    /// total value. A share-price section follows whose lines differ between campaign and
    /// non-campaign games.
    /// </summary>
    private UIObjectCostInfo buildPlayerInfo() {
      string objectName = null;
      string cost = null;
      // Only objectName and this description are ever filled; cost, rate, upkeep, negative and
      // requirements stay null and the requirement list stays empty.
      var description = APP.PoolManager.AcquireScratchStringBuilder();
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      // Highlight data 1 is read here as a player index, so this builder only makes sense for
      // player highlights.
      var player = (OffworldInterfaces.PlayerType)mListener.getHighlightItemData1();
      var playerClient = mGame.playerClient(player);
      // A player with an HQ gets a title that combines name, HQ level count and HQ type name; with
      // HQType.NONE the title falls back to the bare name, evaluated in the current language with
      // variant 0.
      if (playerClient.getHQ() != OffworldInterfaces.HQType.NONE) {
        var hq = mInfo.HQ(playerClient.getHQ());
        objectName = TEXT("TEXT_HUDINFO_PLAYER_HQ_LEVEL_TYPE", playerClient.getNameText(),
                                                               TextExtensions.ToText(playerClient.getHQLevels()),
                                                               TextExtensions.ToText(hq.meName));
      } else {
        objectName = playerClient.getNameText().Evaluate(TextManager.CurrentLanguage, 0);
      }

      // A separate scratch builder is used so the patents heading can be prepended only after it
      // is known that at least one patent belongs to this player.
      var patentsStringBuilder = APP.PoolManager.AcquireScratchStringBuilder();
      // Walks every patent index from 0 to patentsNum() - 1 and lists, one per line, each patent
      // whose current holder is this player.
      for (var pi = (OffworldInterfaces.PatentType)0; pi < mInfo.patentsNum(); pi += 1) {
        if (mGame.getPatentPlayer(pi) == player) {
          patentsStringBuilder.AppendLine(TEXT(mInfo.patent(pi).meName));
        }
      }
      // Inserting at index 0 puts the heading above the collected names, and the extra AppendLine
      // leaves a blank line after the list. With no patents the builder stays empty, and the
      // AppendLine that follows still adds one empty line to the description.
      if (patentsStringBuilder.Length > 0) {
        patentsStringBuilder.Insert(0, TEXT("TEXT_HUDINFO_PATENTS_TITLE"));
        patentsStringBuilder.AppendLine();
      }
      description.AppendLine(patentsStringBuilder.ToString());

      // The camera hint is added only when the player has an HQ to move to.
      if (playerClient.getHQ() != OffworldInterfaces.HQType.NONE) {
        description.AppendLine(TEXT("TEXT_HUDINFO_CLICK_TO_MOVE_CAMERA_HQ"));
      }

      description.AppendLine("-----------------------------");
      // Holdings
      int hqValue = playerClient.calculateHQValue();
      int moneyValue = playerClient.getMoney();
      int resourcesValue = playerClient.calculateResourceCashValue(true);
      // Structure value is the sum of three parts: resources in the HQ, in finished buildings and
      // in constructions.
      int structureValue = playerClient.calculateHQResourceValue() + 
                           playerClient.calculateBuildingResourceValue() +
                           playerClient.calculateConstructionResourceValue();
      // Debt
      int debt = playerClient.getDebt();
      // Show values
      description.AppendLine(TEXT("TEXT_HUDINFO_HQ_VALUE",
                                  TextExtensions.ToText(Utils.makeMoney(hqValue, false))));
      description.AppendLine(TEXT("TEXT_HUDINFO_CASH_VALUE",
                                  TextExtensions.ToText(Utils.makeMoney(moneyValue, false))));
      description.AppendLine(TEXT("TEXT_HUDINFO_RESOURCES_VALUE",
                                  TextExtensions.ToText(Utils.makeMoney(resourcesValue, false))));
      description.AppendLine(TEXT("TEXT_HUDINFO_STRUCTURES_VALUE",
                                  TextExtensions.ToText(Utils.makeMoney(structureValue, false))));
      description.AppendLine("-----------------------------");
      // The assets subtotal, the debt and the bond rating appear only when debt is non-zero. For
      // example, HQ 100, cash 50, resources 30 and structures 20 show assets of 200.
      if (debt != 0) {
        description.AppendLine(TEXT("TEXT_HUDINFO_ASSETS_VALUE",
                                    TextExtensions.ToText(Utils.makeMoney(hqValue +
                                                                          moneyValue +
                                                                          resourcesValue +
                                                                          structureValue, false))));
        // The debt is shown through Math.Abs, so the amount appears without a sign whatever sign
        // getDebt returns. The second argument is the debt multiplier of the player's handicap.
        description.AppendLine(TEXT("TEXT_HUDINFO_DEBT_VALUE",
                                    TextExtensions.ToText(Utils.makeMoney(System.Math.Abs(debt), false)),
                                    TextExtensions.ToText(mInfo.handicap(playerClient.getHandicap()).miDebtMultiplier)));
        // Bond rating
        if (playerClient.getBondRating() != OffworldInterfaces.BondType.AAA) {
          // No bond line is shown at AAA. The rating's name and interest rate are read from
          // APP.infos() rather than mInfo.
          description.AppendLine(TEXT("TEXT_HUDINFO_BOND_RATING",
                                      TextExtensions.ToText(APP.infos().bond(playerClient.getBondRating()).meName),
                                      TextExtensions.ToText(APP.infos().bond(playerClient.getBondRating()).miInterestRate)));
        }
      }
      // The total is computed by calculateTotalStockValue from the current debt rather than from
      // the four figures above. It is shown in both modes and is reused for the campaign combined
      // value.
      int totalHoldingsValue = playerClient.calculateTotalStockValue(playerClient.getDebt());
      description.AppendLine(TEXT("TEXT_HUDINFO_TOTAL_VALUE",
                                  TextExtensions.ToText(Utils.makeMoney(totalHoldingsValue, false))));

      // Campaign games show corporation value and a combined total; other games show the base
      // share price and the modifiers that move it.
      if (mGame.isCampaign()) {
        // Corp earnings
        int corporationValue = APP.Campaign.calculateShareValue(APP.Campaign.getCorporation(playerClient.getCorporation()));
        // The corporation value comes from the campaign's share-value calculation for the
        // corporation linked to this player.
        description.AppendLine(TEXT("TEXT_HUDINFO_CORPORATION_VALUE",
                                    TextExtensions.ToText(Utils.makeMoney(corporationValue, false))));
        description.AppendLine("-----------------------------");
        // Value per share is the full share price minus the owned-stock part. For example, full
        // 120 and owned 20 show 100 here, then 20 as stocks owned, and finally 120 as the stock
        // price.
        int fullSharePrice    = playerClient.getSharePrice();
        int stocksOwnedPrice  = playerClient.getStocksOwnedPrice();
        description.AppendLine(TEXT("TEXT_HUDINFO_COMBINED_VALUE",
                                    TextExtensions.ToText(Utils.makeMoney(totalHoldingsValue + corporationValue, false))));
        description.AppendLine(TEXT("TEXT_HUDINFO_VALUE_PER_SHARE",
                                    TextExtensions.ToText(Utils.getShareString(fullSharePrice - stocksOwnedPrice))));
        if (stocksOwnedPrice > 0) {
          description.AppendLine(TEXT("TEXT_HUDINFO_STOCKS_OWNED",
                                      TextExtensions.ToText(Utils.getShareString(stocksOwnedPrice))));
        }
        description.AppendLine("-----------------------------");
        // The closing stock price calls getSharePrice again, so it matches fullSharePrice above.
        description.AppendLine(TEXT("TEXT_HUDINFO_STOCK_PRICE",
                                    TextExtensions.ToText(Utils.getShareString(playerClient.getSharePrice()))));

      } else {

        // Outside a campaign, value per share is the base price. Each modifier line after it
        // appears only when that modifier is non-zero.
        description.AppendLine(TEXT("TEXT_HUDINFO_VALUE_PER_SHARE",
                                    TextExtensions.ToText(Utils.getShareString(playerClient.getBaseSharePrice()))));
        description.AppendLine("-----------------------------");
        // The demand modifier, read with argument 0, is shown next to the shares still available
        // and the game's initial share count.
        int demandModifier = playerClient.getDemandModifier(0);
        if (demandModifier != 0) {
          description.AppendLine(TEXT("TEXT_HUDINFO_SHARES_MODIFIER", TextExtensions.ToText(playerClient.getSharesAvailable()),
                                                                      TextExtensions.ToText(mGame.getInitialShares()),
                                                                      TextExtensions.ToText(Utils.getRateString(demandModifier))));
        }
        // This is the handicap's base-share modifier, labelled with the handicap's name and the
        // initial share count.
        int handicapModifier = mInfo.handicap(playerClient.getHandicap()).miBaseShareModifier;
        if (handicapModifier != 0) {
          description.AppendLine(TEXT("TEXT_HUDINFO_HANDICAP_MODIFIER", TextExtensions.ToText(mInfo.handicap(playerClient.getHandicap()).meName),
                                                                        TextExtensions.ToText(mGame.getInitialShares()),
                                                                        TextExtensions.ToText(Utils.getRateString(handicapModifier))));
        }
        // The colony modifier exists only with the SEVEN_DAYS game option. The colony share count
        // is multiplied by 10 before formatting, so 3 colony shares show as getRateString(30).
        if (mGame.isGameOption(OffworldInterfaces.GameOptionType.SEVEN_DAYS)) {
          var colonyModifier = playerClient.getColonySharesOwned() * 10;
          if (colonyModifier != 0) {
            description.AppendLine(TEXT("TEXT_HUDINFO_COLONY_MODIFIER", TextExtensions.ToText(Utils.getRateString(colonyModifier))));
          }
        }
        // The base-price and stocks-owned split, closed by a separator, appears only when owned
        // stock adds to the price; the final stock price always shows the full price.
        int fullSharePrice    = playerClient.getSharePrice();
        int stocksOwnedPrice  = playerClient.getStocksOwnedPrice();
        if (stocksOwnedPrice > 0) {
          description.AppendLine(TEXT("TEXT_HUDINFO_BASE_PRICE", TextExtensions.ToText(Utils.getShareString(fullSharePrice - stocksOwnedPrice))));
          description.AppendLine(TEXT("TEXT_HUDINFO_STOCKS_OWNED", TextExtensions.ToText(Utils.getShareString(stocksOwnedPrice))));
          description.AppendLine("-----------------------------");
        }
        description.AppendLine(TEXT("TEXT_HUDINFO_STOCK_PRICE",
                                    TextExtensions.ToText(Utils.getShareString(fullSharePrice))));
      }

      // Builder-based descriptions pass through ConvertToSolrovioLineEndings before reaching the
      // LansaNix panel. Plain string descriptions are passed as they are.
      return new UIObjectCostInfo(
        objectName,
        cost,
        GuiUtils.ConvertToSolrovioLineEndings(description.ToString()),
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// Builds the tooltip for an HQ tile, naming the player who founded that HQ. Highlight data 1
    /// is a tile index here.
    /// </summary>
    private UIObjectCostInfo buildBoughtPlayerInfo() {
      string objectName = null;
      string cost = null;
      string description = null;
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      OffworldInterfaces.IHQClient hqClient = null;

      // getHQID returns -1 for a tile without an HQ. hqClient then stays null and every text field
      // of the result stays null.
      int hqID = mGame.tileClient(mListener.getHighlightItemData1()).getHQID();
      if (hqID != -1) {
        hqClient = mGame.hqClient(hqID);
      }

      if (hqClient != null) {
        // The name comes from the founding owner rather than the tile's present owner, and the HQ
        // type named is the HQ's original type.
        OffworldInterfaces.PlayerType foundingOwner = hqClient.getFoundingOwner();
        OffworldInterfaces.IPlayerClient playerClient = mGame.playerClient(foundingOwner);

        objectName = playerClient.getNameText().Evaluate(TextManager.CurrentLanguage, 0);
        description = TEXT("TEXT_HUDINFO_YOU_CONTROL_PLAYER_DESCRIPTION",
                             playerClient.getNameText(),
                             TextExtensions.ToText(mInfo.HQ(hqClient.getOriginalType()).meName));
      }

      return new UIObjectCostInfo(
        objectName,
        cost,
        description,
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// The text describes what clicking will do: while the building toggle is off it offers to show
    /// available buildings, and while it is on it offers to hide them.
    /// </summary>
    private UIObjectCostInfo buildBuildingToggleInfo() {
      string objectName = null;
      string cost = null;
      string description = null;
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      if (!mListener.getBuildingToggle()) {
        objectName = TEXT("TEXT_HUDINFO_SHOW_AVAILABLE_BUILDINGS_TITLE");
        description = TEXT("TEXT_HUDINFO_SHOW_AVAILABLE_BUILDINGS_DESCRIPTION");
      } else {
        objectName = TEXT("TEXT_HUDINFO_HIDE_AVAILABLE_BUILDINGS_TITLE");
        description = TEXT("TEXT_HUDINFO_HIDE_AVAILABLE_BUILDINGS_DESCRIPTION");
      }

      return new UIObjectCostInfo(
        objectName,
        cost,
        description,
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// Reads highlight data 1 as a sabotage type. The description is the sabotage help text
    /// followed by a targeting line that repeats the sabotage name. Because it is built in a
    /// StringBuilder, it goes through the line-ending conversion.
    /// </summary>
    private UIObjectCostInfo buildSabotageInfo() {
      string objectName = null;
      string cost = null;
      System.Text.StringBuilder description = APP.PoolManager.AcquireScratchStringBuilder();
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      var type = (OffworldInterfaces.SabotageType)mListener.getHighlightItemData1();
      objectName = TEXT(mInfo.sabotage(type).meName);
      description.AppendLine(TEXT(mInfo.sabotage(type).meHelptext));
      description.AppendLine(TEXT("TEXT_HUDINFO_TARGET_SABOTAGE", TextExtensions.ToText(mInfo.sabotage(type).meName)));

      return new UIObjectCostInfo(
        objectName,
        cost,
        GuiUtils.ConvertToSolrovioLineEndings(description.ToString()),
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// Fixed title and description for an unused tile; no game state is read.
    /// </summary>
    private UIObjectCostInfo buildEmptyTileInfo() {
      string objectName = null;
      string cost = null;
      string description = null;
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      objectName = TEXT("TEXT_HUDINFO_UNUSED_TILE_TITLE");
      description = TEXT("TEXT_HUDINFO_UNUSED_TILE_DESCRIPTION");

      return new UIObjectCostInfo(
        objectName,
        cost,
        description,
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// Text is filled only for a tile owned by the active player that still has a construction
    /// client; otherwise the title and description stay null. The building name is localized first
    /// and then passed as an argument to both strings.
    /// </summary>
    private UIObjectCostInfo buildDestroyedBuildingInfo() {
      string objectName = null;
      string cost = null;
      string description = null;
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      var tileClient = mGame.tileClient(mListener.getHighlightItemData1());
      if (tileClient.getOwner() == APP.getActivePlayer()) {
        var constructionClient = tileClient.constructionClient();
        if (constructionClient != null) {
          string buildingName = TEXT(mInfo.building(constructionClient.getType()).meName);
          objectName = TEXT("TEXT_HUDINFO_DESTROYED_BUILDING_TITLE", TextExtensions.ToText(buildingName));
          description = TEXT("TEXT_HUDINFO_DESTROYED_BUILDING_DESCRIPTION", TextExtensions.ToText(buildingName));
        }
      }
    
      return new UIObjectCostInfo(
        objectName,
        cost,
        description,
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// Filled under the same ownership and construction checks as the destroyed-building tooltip.
    /// The description also receives the tile's construction percentage from
    /// GuiUtils.getConstructionPercentage.
    /// </summary>
    private UIObjectCostInfo buildConstructingBuildingInfo() {
      string objectName = null;
      string cost = null;
      string description = null;
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      var tileClient = mGame.tileClient(mListener.getHighlightItemData1());
      if (tileClient.getOwner() == APP.getActivePlayer()) {
        var constructionClient = tileClient.constructionClient();
        if (constructionClient != null) {
          string buildingName = TEXT(mInfo.building(constructionClient.getType()).meName);
          objectName = TEXT("TEXT_HUDINFO_CONSTRUCT_BUILDING_TITLE", TextExtensions.ToText(buildingName));
          description = TEXT("TEXT_HUDINFO_CONSTRUCT_BUILDING_TITLE",
                             TextExtensions.ToText(buildingName),
                             TextExtensions.ToText(GuiUtils.getConstructionPercentage(tileClient)));
        }
      }
    
      return new UIObjectCostInfo(
        objectName,
        cost,
        description,
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// A tile with a building (ID not -1) gets building-specific mutiny text, and an empty tile
    /// gets tile text. In both cases the tile's takeover time is converted from turns to seconds
    /// using mGame.
    /// </summary>
    private UIObjectCostInfo buildMutinyInfo() {
      string objectName = null;
      string cost = null;
      string description = null;
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      var tileClient = mGame.tileClient(mListener.getHighlightItemData1());

      int buildingID = tileClient.getBuildingID();
      if (buildingID != -1) {
        var buildingClient = mGame.buildingClient(tileClient.getBuildingID());
        string buildingName = TEXT(mInfo.building(buildingClient.getType()).meName);
        objectName = TEXT("TEXT_HUDINFO_MUTINIED_BUILDING_TITLE", TextExtensions.ToText(buildingName));
        description = TEXT("TEXT_HUDINFO_MUTINIED_BUILDING_DESCRIPTION",
                           TextExtensions.ToText(buildingName), TextExtensions.ToText(Utils.getSecondsFromTurns(tileClient.getTakeoverTime(), mGame)));
      } else {
        objectName = TEXT("TEXT_HUDINFO_MUTINIED_TILE_TITLE");
        description = TEXT("TEXT_HUDINFO_MUTINIED_TILE_DESCRIPTION",
                           TextExtensions.ToText(Utils.getSecondsFromTurns(tileClient.getTakeoverTime(), mGame)));
      }

      return new UIObjectCostInfo(
        objectName,
        cost,
        description,
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// The building is looked up from the hovered tile's building ID. Title and description are set
    /// only when a building client comes back, and the description is a fixed string.
    /// </summary>
    private UIObjectCostInfo buildTurnedOffInfo() {
      string objectName = null;
      string cost = null;
      string description = null;
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      var tileClient = mGame.tileClient(mListener.getHighlightItemData1());
      var buildingClient = mGame.buildingClient(tileClient.getBuildingID());

      if (buildingClient != null) {
        objectName = TEXT("TEXT_HUDINFO_BUILDING_OFF_TITLE",
                          TextExtensions.ToText(mInfo.building(buildingClient.getType()).meName));
        description = TEXT("TEXT_HUDINFO_BUILDING_OFF_DESCRIPTION");
      }

      return new UIObjectCostInfo(
        objectName,
        cost,
        description,
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// Fixed title and description for the button that closes the flyout tab.
    /// </summary>
    private UIObjectCostInfo buildCloseFlyoutInfo() {
      string objectName = null;
      string cost = null;
      string description = null;
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      objectName = TEXT("TEXT_HUDINFO_CLOSE_TAB_TITLE");
      description = TEXT("TEXT_HUDINFO_CLOSE_TAB_DESCRIPTION");

      return new UIObjectCostInfo(
        objectName,
        cost,
        description,
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

   /// <summary>
   /// Fixed title and description for the resource chart display.
   /// </summary>
   private UIObjectCostInfo buildResourceBuildingDisplayInfo() {
      string objectName = null;
      string cost = null;
      string description = null;
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      objectName = TEXT("TEXT_HUDINFO_RESOURCE_CHART_TITLE");
      description = TEXT("TEXT_HUDINFO_RESOURCE_CHART_DESCRIPTION");

      return new UIObjectCostInfo(
        objectName,
        cost,
        description,
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// Builds the tooltip for one queued order of the active player. Highlight data 1 is the order
    /// type and highlight data 2 is the order's miIndex. Espionage, launch, patent and research
    /// orders each get a title, a status line, help text and a cancel hint.
    /// </summary>
    private UIObjectCostInfo buildOrderInfo() {
      string objectName = null;
      string cost = null;
      var description = APP.PoolManager.AcquireScratchStringBuilder();
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      var requirementItems = new List<UIRequirementInfo>();

      // Orders are always read from the active player, not from a highlighted player.
      var player = mGame.playerClient(APP.getActivePlayer());
      var orderType = (OffworldInterfaces.OrderType)mListener.getHighlightItemData1();
      var orderIndex = mListener.getHighlightItemData2();
      OffworldInterfaces.OrderInfo order = null;
      // The first order of that type whose miIndex matches is taken. If none matches, order stays
      // null, the title is null and the description is empty.
      foreach(var orderInfo in player.getOrderInfos(orderType)) {
        if (orderInfo.miIndex == orderIndex) {
          order = orderInfo;
          break;
        }
      }

      if (order != null) {
        // Any order type not handled by one of the four cases leaves the title null and the
        // description empty.
        switch(orderType) {
        //--------------------------------
        case OffworldInterfaces.OrderType.ESPIONAGE:

          var espionageType = (OffworldInterfaces.EspionageType)order.miData;
          var espionage = mInfo.espionage(espionageType);

          // An order whose miTime still equals the definition's full time has not progressed, so
          // it is shown as queued; otherwise it is shown as processing with the time left.
          if (order.miTime != mInfo.espionage(espionageType).miTime) {
            objectName = TEXT("TEXT_HUDINFO_ESPIONAGE_PROCESSING_TITLE",
                              TextExtensions.ToText(espionage.meName));
            // Time left is miTime divided, as an integer, by the player's order rate for this type
            // and building. For example, 300 / 20 gives 15 turns, which getSecondsFromTurns turns
            // into seconds. The same formula is used for launch, patent and research orders.
            description.AppendLine(TEXT("TEXT_HUDINFO_ESPIONAGE_PROCESSING_DESCRIPTION",
                                        TextExtensions.ToText(Utils.getSecondsFromTurns(order.miTime / APP.activePlayerClient().getOrderRate(OffworldInterfaces.OrderType.ESPIONAGE, order.miBuildingID), 
                                                                                         APP.gameClient()))));
          }
          else {
            objectName = TEXT("TEXT_HUDINFO_ESPIONAGE_QUEUED_TITLE",
                              TextExtensions.ToText(espionage.meName));
            description.AppendLine(TEXT("TEXT_HUDINFO_ESPIONAGE_QUEUED_DESCRIPTION"));
          }

          description.AppendLine();
          // The espionage help text comes from the listener's help-text object, like research
          // below, whereas patents use the static HUDHelpText.
          description.AppendLine(mListener.getHelpText().buildHelpEspionage(espionageType));
          description.AppendLine();
          description.AppendLine(TEXT("TEXT_HUDINFO_ESPIONAGE_CANCEL_CLICK"));
          break;
        //-------------------------------
        case OffworldInterfaces.OrderType.LAUNCH:

          // For launch orders, miData holds the resource type. The title and status that follow
          // depend on mbReal, mbRepeat and whether miTime still equals LAUNCH_TIME.
          var resourceType = (OffworldInterfaces.ResourceType)order.miData;
          var resource = mInfo.resource(resourceType);

          // Cancellable orders
          if (order.mbReal && order.miTime != mInfo.Globals.LAUNCH_TIME) {
            // This branch is for a real order that has started (miTime differs from LAUNCH_TIME).
            // A repeating order gets the repeat title and any other order gets the standard launch
            // title; both show the time left.
            if (order.mbRepeat) {
              objectName = TEXT("TEXT_HUDINFO_LAUNCH_RESOURCE_REPEAT_TITLE",
                                TextExtensions.ToText(resource.meName));
            } else {
              // Standard launch order
              objectName = TEXT("TEXT_HUDINFO_LAUNCH_RESOURCE_TITLE",
                                TextExtensions.ToText(resource.meName));
            }

            description.AppendLine(TEXT("TEXT_HUDINFO_LAUNCH_RESOURCE_DESCRIPTION",
                                        TextExtensions.ToText(resource.meName),
                                        TextExtensions.ToText(Utils.getSecondsFromTurns(order.miTime / APP.activePlayerClient().getOrderRate(OffworldInterfaces.OrderType.LAUNCH, order.miBuildingID), 
                                                                                         APP.gameClient()))));
          }

          // Final launch order
          else {
            // This branch covers an order that is not real or has not started. Repeat with real
            // gives the repeat title, repeat without real gives the retry title, and non-repeat
            // gives the queued title; all three share the queued description.
            if (order.mbRepeat) {
              if (order.mbReal) {
                objectName = TEXT("TEXT_HUDINFO_LAUNCH_RESOURCE_REPEAT_TITLE",
                                  TextExtensions.ToText(resource.meName));
              } else {
                objectName = TEXT("TEXT_HUDINFO_LAUNCH_RESOURCE_RETRY_TITLE",
                                  TextExtensions.ToText(resource.meName));
              }
            } else {
              objectName = TEXT("TEXT_HUDINFO_LAUNCH_QUEUED_TITLE",
                                TextExtensions.ToText(resource.meName));
            }
            description.AppendLine(TEXT("TEXT_HUDINFO_LAUNCH_QUEUED_DESCRIPTION"));
          }

          // Revenue
          description.AppendLine();
          // The revenue line is added in both branches and uses the player's current launch
          // revenue for the resource.
          description.AppendLine(TEXT("TEXT_HUDINFO_LAUNCH_REVENUE",
                                      TextExtensions.ToText(resource.meName),
                                      TextExtensions.ToText(Utils.makeMoney(player.getLaunchRevenue(resourceType), false))));

          description.AppendLine();
          description.AppendLine(TEXT("TEXT_HUDINFO_LAUNCH_CANCEL_CLICK"));
          break;
        //-------------------------------
        case OffworldInterfaces.OrderType.PATENT:

          var patentType = (OffworldInterfaces.PatentType)order.miData;
          var patent = mInfo.patent(patentType);

          // Uses the same queued-versus-progressing test as espionage, comparing against the
          // patent definition's miTime.
          if (order.miTime != patent.miTime) {
            objectName = TEXT("TEXT_HUDINFO_ACQUIRING_PATENT_TITLE",
                              TextExtensions.ToText(patent.meName));
            description.AppendLine(TEXT("TEXT_HUDINFO_ACQUIRING_PATENT_DESCRIPTION",
                                        TextExtensions.ToText(patent.meName),
                                        TextExtensions.ToText(Utils.getSecondsFromTurns(order.miTime / APP.activePlayerClient().getOrderRate(OffworldInterfaces.OrderType.PATENT, order.miBuildingID), 
                                                                                         APP.gameClient()))));
          }
          else {
            objectName = TEXT("TEXT_HUDINFO_QUEUED_PATENT_TITLE",
                              TextExtensions.ToText(patent.meName));
            description.AppendLine(TEXT("TEXT_HUDINFO_QUEUED_PATENT_DESCRIPTION",
                                        TextExtensions.ToText(patent.meName)));
          }

          description.AppendLine();
          // Patent help text comes from the static HUDHelpText.BuildPatentInfo rather than from
          // the listener's help-text object.
          description.AppendLine(HUDHelpText.BuildPatentInfo(patentType));
          description.AppendLine();
          description.AppendLine(TEXT("TEXT_HUDINFO_PATENT_CANCEL_CLICK"));
          break;
        //-------------------------------
        case OffworldInterfaces.OrderType.RESEARCH:

          var researchType = (OffworldInterfaces.TechnologyType)order.miData;
          var research = mInfo.technology(researchType);
          // The level starts at the level already discovered and rises by one for each queued
          // research order of the same technology, up to and including this one. With level 1
          // discovered and a queue of X, Y, X where this order is the second X, the level becomes
          // 3.
          var level = player.getTechnologyLevelDiscovered(researchType);
          foreach(var orderInfo in player.getOrderInfos(orderType)) {
            if (orderInfo.miData == order.miData) {
              level += 1;
            }
            if (orderInfo == order) {
              break;
            }
          }
          // The computed level selects the level definition named in the title and is passed to
          // the research help text, so each queued order describes the level it will reach.
          var technologyLevel = mInfo.technologyLevel(level);

          if (order.miTime != research.miTime) {
            objectName = TEXT("TEXT_HUDINFO_RESEARCH_TECHNOLOGY_TITLE",
                              TextExtensions.ToText(technologyLevel.meName),
                              TextExtensions.ToText(research.meName));
            description.AppendLine(TEXT("TEXT_HUDINFO_RESEARCH_TECHNOLOGY_DESCRIPTION",
                                        TextExtensions.ToText(technologyLevel.meName),
                                        TextExtensions.ToText(research.meName),
                                        TextExtensions.ToText(Utils.getSecondsFromTurns(order.miTime / APP.activePlayerClient().getOrderRate(OffworldInterfaces.OrderType.RESEARCH, order.miBuildingID), 
                                                                                         APP.gameClient()))));
          }
          else {
            objectName = TEXT("TEXT_HUDINFO_QUEUED_RESEARCH_TITLE",
                              TextExtensions.ToText(technologyLevel.meName),
                              TextExtensions.ToText(research.meName));
            description.AppendLine(TEXT("TEXT_HUDINFO_QUEUED_RESEARCH_DESCRIPTION",
                                        TextExtensions.ToText(technologyLevel.meName),
                                        TextExtensions.ToText(research.meName)));
          }

          description.AppendLine();
          description.AppendLine(mListener.getHelpText().buildHelpResearch(researchType, level));
          description.AppendLine();
          description.AppendLine(TEXT("TEXT_HUDINFO_RESEARCH_CANCEL_CLICK"));
          break;
        }
      }

      return new UIObjectCostInfo(
        objectName,
        cost,
        GuiUtils.ConvertToSolrovioLineEndings(description.ToString()),
        rate,
        upkeep,
        negative,
        requirements,
        null,
        requirementItems);
    }

    /// <summary>
    /// Builds the tooltip for the on/off toggle of the selected building. It names the action,
    /// lists the click and key-combination hints and the power consumption, and adds the virus note
    /// for a virus tile.
    /// </summary>
    private UIObjectCostInfo buildToggleOffInfo() {
      string objectName = null;
      string cost = null;
      var description = APP.PoolManager.AcquireScratchStringBuilder();
      string rate = null;
      string upkeep = null;
      string negative = null;
      string requirements = null;
      string virusDescription = null;
      var requirementItems = new List<UIRequirementInfo>();

      // The building comes from the listener's selected building, not from highlight data. With
      // none selected, the title is null and the description is empty.
      var buildingClient = mListener.GetSelectedBuilding();
      if (buildingClient != null) {

        var buildingName = TEXT(mInfo.building(buildingClient.getType()).meName);

        // The title names the action a click performs: turning on a building that is off,
        // otherwise turning it off.
        objectName = buildingClient.isOff() ? TEXT("TEXT_HUDINFO_TURN_ON_BUILDING", TextExtensions.ToText(buildingName)) : TEXT("TEXT_HUDINFO_TURN_OFF_BUILDING", TextExtensions.ToText(buildingName));

        string line1 = null;
        // Power consumption depends on building type, tile and owner. Only a positive value
        // produces a line, shown negated next to the owner's energy resource icon; for example, 5
        // becomes getRateString(-5) followed by that icon and text.
        var powerRate = mGame.powerConsumption(buildingClient.getType(), 
                                               buildingClient.tileClient(), 
                                               buildingClient.getOwner());
        if (powerRate > 0) {
          line1 = Utils.addLineToListBR(line1,
                                        Utils.getRateString(-powerRate) + " " + 
                                        GuiUtils.resourceIconAndText(buildingClient.ownerClient().getEnergyResource(),
                                                                     GuiUtils.IconSize.SMALL));
        }

        // Toggle building
        description.AppendLine(TEXT("TEXT_HUDINFO_TOGGLE_OFF_BUILDING_CLICK",
                                    TextExtensions.ToText(KeycodeDictionary.GetKeyCodeString(UnityEngine.KeyCode.LeftControl))));

        // Toggle building type
        description.AppendLine(TEXT("TEXT_HUDINFO_TOGGLE_OFF_ALL_BUILDING_CLICK",
                                    TextExtensions.ToText(KeycodeDictionary.GetKeyCodeString(UnityEngine.KeyCode.LeftShift)),
                                    TextExtensions.ToText(buildingName)));

        description.AppendLine();

        // Power Consumption
        description.AppendLine(TEXT("TEXT_HUDINFO_TOGGLE_OFF_POWER_CONSUMPTION"));
        // When consumption is not positive, line1 stays null and AppendLine(null) adds only a line
        // break under the power heading.
        description.AppendLine(line1);

        // The virus text goes into the eighth constructor argument, which every other builder here
        // passes as null.
        if (buildingClient.tileClient().isVirus()) {
          virusDescription = TEXT("TEXT_HUDINFO_TOGGLE_OFF_VIRUS");
        }
      }

      return new UIObjectCostInfo(
        objectName,
        cost,
        GuiUtils.ConvertToSolrovioLineEndings(description.ToString()),
        rate,
        upkeep,
        negative,
        requirements,
        virusDescription,
        requirementItems);
    }
}
