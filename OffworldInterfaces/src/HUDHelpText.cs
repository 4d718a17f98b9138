/*
 * Every builder reads the game data through the app's global infos() and turns it into localized
 * text with TEXT. Builders with more than one effect collect lines through addLine, which drops
 * empty ones, and merge them with join. Composite help nests builders: the auction text puts the
 * patent or perk help below its heading, and the construct help adds the resource lines below the
 * class help. The static builders need only the info data, while BuildHelpTrade also reads the
 * live market from the running game client.
 */
using System;
using System.Collections.Generic;
using OffworldInterfaces;

/// <summary>
/// The HUD's help texts: what an auction, patent, perk, building, order or trade does, built from
/// the game data. Each effect is one line; lines are joined with "\n".
/// </summary>
public class HUDHelpText
{
    public HUDHelpText(HUDListener listener)
    {
    }

    /// <summary>
    /// All static builders go through this, so they need the app's game data to be loaded but no
    /// game in progress.
    /// </summary>
    static IInfos infos()
    {
        return AppMain.gApp.infos();
    }

    /// <summary>
    /// Forwards the key and its arguments to TextHelpers.TEXT, so each help key is looked up in one
    /// place.
    /// </summary>
    static string TEXT(string key, params ITextVariable[] arguments)
    {
        return TextHelpers.TEXT(key, arguments);
    }

    /// <summary>
    /// Null or empty lines are dropped, so a nested builder that has nothing to say, such as
    /// buildHelpConstructResources for a building that mines, makes and uses nothing, adds no blank
    /// line.
    /// </summary>
    static void addLine(List<string> lines, string line)
    {
        if (!string.IsNullOrEmpty(line))
        {
            lines.Add(line);
        }
    }

    /// <summary>
    /// An empty list gives an empty string, and a single line comes back unchanged.
    /// </summary>
    static string join(List<string> lines)
    {
        return string.Join("\n", lines);
    }

    // "names of the resources whose value is not zero", as "a, b and c".
    static string resourceList(Func<ResourceType, bool> test)
    {
        List<string> names = new List<string>();
        // Resources are walked in info order, so the names come out in that order, each translated
        // before the list is built.
        foreach (InfoResource pInfo in infos().resources())
        {
            if (test(pInfo.meType))
            {
                names.Add(TextHelpers.TEXT(pInfo.meName));
            }
        }
        return GuiUtils.buildCommaAndList(names);
    }

    public static string BuildAuctionDescription(AuctionType eAuction, int iData)
    {
        // What iData holds depends on the auction: a patent, perk or sabotage type for those
        // cases. It is ignored for claim and tile auctions.
        switch (eAuction)
        {
            case AuctionType.CLAIM:
                return TEXT("TEXT_HELP_AUCTION_CLAIM");
            case AuctionType.TILE:
                return TEXT("TEXT_HELP_AUCTION_TILE");
            case AuctionType.PATENT:
                // The patent or perk name goes into the heading, and that item's own effect lines
                // follow on the next lines.
                return TEXT("TEXT_HELP_AUCTION_PATENT", infos().patent((PatentType)iData).meName.ToText()) + "\n" + BuildPatentInfo((PatentType)iData);
            case AuctionType.PERK:
                return TEXT("TEXT_HELP_AUCTION_PERK", infos().perk((PerkType)iData).meName.ToText()) + "\n" + buildHelpPerk((PerkType)iData);
            case AuctionType.SABOTAGE:
            {
                InfoSabotage pSabotage = infos().sabotage((SabotageType)iData);
                string zText = TEXT("TEXT_HELP_AUCTION_SABOTAGE", pSabotage.meName.ToText());
                // The sabotage's help line is added only when its data names one; otherwise only
                // the heading is returned.
                return (pSabotage.meHelptext != TextType.NONE) ? zText + "\n" + TextHelpers.TEXT(pSabotage.meHelptext) : zText;
            }
        }
        // Any auction type not handled above gives an empty description.
        return string.Empty;
    }

    public static string BuildPatentInfo(PatentType ePatent)
    {
        InfoPatent pPatent = infos().patent(ePatent);
        List<string> lines = new List<string>();
        // Each effect gets a line only when it is nonzero or set. Signed modifiers are shown with
        // their sign, for example +10, while the debt cut and stockpile amounts are shown without
        // one.
        if (pPatent.miEntertainmentModifier != 0)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_ENTERTAINMENT", pPatent.miEntertainmentModifier.ToText(NumberFormatOptions.SHOW_SIGN)));
        }
        if (pPatent.miAdjacentHQSabotageModifier != 0)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_HQ_SABOTAGE", pPatent.miAdjacentHQSabotageModifier.ToText(NumberFormatOptions.SHOW_SIGN)));
        }
        if (pPatent.miDebtCut != 0)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_DEBT_CUT", pPatent.miDebtCut.ToText()));
        }
        if (pPatent.miPowerConsumptionModifier != 0)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_POWER_CONSUMPTION", pPatent.miPowerConsumptionModifier.ToText(NumberFormatOptions.SHOW_SIGN)));
        }
        if (pPatent.miConnectedHQPowerProductionModifier != 0)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_HQ_POWER", pPatent.miConnectedHQPowerProductionModifier.ToText(NumberFormatOptions.SHOW_SIGN)));
        }
        if (pPatent.meBuildingFreeResource != ResourceType.NONE)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_FREE_RESOURCE", infos().resource(pPatent.meBuildingFreeResource).meName.ToText()));
        }
        if (pPatent.mbRecycleScrap)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_RECYCLE_SCRAP"));
        }
        if (pPatent.mbAdjacentMining)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_ADJACENT_MINING"));
        }
        if (pPatent.mbTeleportation)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_TELEPORTATION"));
        }
        foreach (InfoResource pResource in infos().resources())
        {
            int iResource = pResource.miType;
            // The Count checks let a patent's per-resource lists be shorter than the number of
            // resources; a missing entry is treated like zero and gives no line.
            if (pPatent.maiResourceCapacity.Count > iResource && pPatent.maiResourceCapacity[iResource] != 0)
            {
                addLine(lines, TEXT("TEXT_HELP_PATENT_CAPACITY", pPatent.maiResourceCapacity[iResource].ToText(NumberFormatOptions.SHOW_SIGN), pResource.meName.ToText()));
            }
            if (pPatent.maiResourceStockpile.Count > iResource && pPatent.maiResourceStockpile[iResource] != 0)
            {
                addLine(lines, TEXT("TEXT_HELP_PATENT_STOCKPILE", pPatent.maiResourceStockpile[iResource].ToText(), pResource.meName.ToText()));
            }
        }
        // The same bounds check applies to the alternate-resource flags. The line is added only
        // when at least one resource is flagged, judged by a non-empty name list.
        string zGas = resourceList(r => pPatent.mabAlternateGasResource.Count > (int)r && pPatent.mabAlternateGasResource[(int)r]);
        if (zGas.Length > 0)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_ALTERNATE_GAS", zGas.ToText()));
        }
        string zPower = resourceList(r => pPatent.mabAlternatePowerResource.Count > (int)r && pPatent.mabAlternatePowerResource[(int)r]);
        if (zPower.Length > 0)
        {
            addLine(lines, TEXT("TEXT_HELP_PATENT_ALTERNATE_POWER", zPower.ToText()));
        }
        return join(lines);
    }

    // The class's help, then what the building mines, makes and uses at that class level.
    public static string buildHelpConstruct(BuildingType eBuilding, int iLevel)
    {
        List<string> lines = new List<string>();
        // The help text comes from the building's class, found through the building's meClass, and
        // not from the building itself.
        InfoBuildingClass pClass = infos().buildingClass(infos().building(eBuilding).meClass);
        if (pClass.meHelptext != TextType.NONE)
        {
            addLine(lines, TextHelpers.TEXT(pClass.meHelptext));
        }
        // The level is passed on as the perk count, and an empty result is dropped by addLine.
        addLine(lines, buildHelpConstructResources(eBuilding, iLevel));
        return join(lines);
    }

    // What the building mines, makes and uses per turn with that many perks of its class; empty for
    // a building that does none of these.
    public static string buildHelpConstructResources(BuildingType eBuilding, int iPerkCount)
    {
        InfoBuilding pBuilding = infos().building(eBuilding);
        List<string> lines = new List<string>();
        foreach (InfoResource pResource in infos().resources())
        {
            ResourceType eResource = pResource.meType;
            // For mined resources only the name is shown; no rate is computed.
            if (pBuilding.maiResourceMining[(int)eResource] > 0)
            {
                addLine(lines, TEXT("TEXT_HELP_CONSTRUCT_MINES", pResource.meName.ToText()));
            }
            // Every game, tile and player argument is null or NONE here, so the rate comes only
            // from the info data and the perk count, which makes it the same for every player.
            int iOutput = GameClient.resourceOutput(null, infos(), null, HandicapType.NONE, true, iPerkCount, eBuilding, eResource, null, PlayerType.NONE, 0, true);
            if (iOutput > 0)
            {
                addLine(lines, TEXT("TEXT_HELP_CONSTRUCT_PRODUCES", Utils.getRateString(iOutput).ToText(), pResource.meName.ToText()));
            }
            int iInput = GameClient.resourceInput(infos(), eBuilding, eResource, null, true, iPerkCount, true);
            if (iInput > 0)
            {
                // The input is passed negated so that the rate string describes consumption.
                addLine(lines, TEXT("TEXT_HELP_CONSTRUCT_CONSUMES", Utils.getRateString(-iInput).ToText(), pResource.meName.ToText()));
            }
        }
        if (pBuilding.mbGeothermal)
        {
            addLine(lines, TEXT("TEXT_HELP_CONSTRUCT_GEOTHERMAL"));
        }
        if (pBuilding.miEntertainment > 0)
        {
            addLine(lines, TEXT("TEXT_HELP_CONSTRUCT_ENTERTAINMENT", pBuilding.miEntertainment.ToText()));
        }
        return join(lines);
    }

    public static string buildHelpPerk(PerkType ePerk)
    {
        InfoPerk pPerk = infos().perk(ePerk);
        List<string> lines = new List<string>();
        // The lines follow a fixed order: class level, HQ unlock, free building, patent, claims,
        // sabotages per upgrade, and then the per-resource, per-order and per-sabotage entries.
        if (pPerk.meBuildingClassLevel != BuildingClassType.NONE)
        {
            addLine(lines, TEXT("TEXT_HELP_PERK_BUILDING_CLASS", infos().buildingClass(pPerk.meBuildingClassLevel).meName.ToText()));
        }
        if (pPerk.meHQUnlock != HQType.NONE)
        {
            addLine(lines, TEXT("TEXT_HELP_PERK_HQ_UNLOCK", infos().HQ(pPerk.meHQUnlock).meName.ToText()));
        }
        if (pPerk.meFreeBuilding != BuildingType.NONE)
        {
            addLine(lines, TEXT("TEXT_HELP_PERK_FREE_BUILDING", infos().building(pPerk.meFreeBuilding).meName.ToText()));
        }
        if (pPerk.mePatent != PatentType.NONE)
        {
            addLine(lines, TEXT("TEXT_HELP_PERK_PATENT", infos().patent(pPerk.mePatent).meName.ToText()));
        }
        if (pPerk.miClaims != 0)
        {
            addLine(lines, TEXT("TEXT_HELP_PERK_CLAIMS", pPerk.miClaims.ToText(NumberFormatOptions.SHOW_SIGN)));
        }
        if (pPerk.miSabotagesPerUpgrade != 0)
        {
            addLine(lines, TEXT("TEXT_HELP_PERK_SABOTAGES_PER_UPGRADE", pPerk.miSabotagesPerUpgrade.ToText()));
        }
        foreach (InfoResource pResource in infos().resources())
        {
            // Unlike the patent arrays, these perk arrays are indexed with no Count check, so they
            // must have an entry for every resource, order and sabotage type.
            if (pPerk.maiResourceStockpile[pResource.miType] != 0)
            {
                addLine(lines, TEXT("TEXT_HELP_PERK_STOCKPILE", pPerk.maiResourceStockpile[pResource.miType].ToText(NumberFormatOptions.SHOW_SIGN), pResource.meName.ToText()));
            }
            if (pPerk.maiResourceProductionModifier[pResource.miType] != 0)
            {
                addLine(lines, TEXT("TEXT_HELP_PERK_PRODUCTION", pPerk.maiResourceProductionModifier[pResource.miType].ToText(NumberFormatOptions.SHOW_SIGN), pResource.meName.ToText()));
            }
        }
        foreach (InfoOrder pOrder in infos().orders())
        {
            if (pPerk.maiOrderRateModifier[pOrder.miType] != 0)
            {
                addLine(lines, TEXT("TEXT_HELP_PERK_ORDER_RATE", pPerk.maiOrderRateModifier[pOrder.miType].ToText(NumberFormatOptions.SHOW_SIGN), pOrder.meName.ToText()));
            }
        }
        foreach (InfoSabotage pSabotage in infos().sabotages())
        {
            if (pPerk.maiSabotageCount[pSabotage.miType] != 0)
            {
                addLine(lines, TEXT("TEXT_HELP_PERK_SABOTAGE", pPerk.maiSabotageCount[pSabotage.miType].ToText(), pSabotage.meName.ToText()));
            }
        }
        return join(lines);
    }

    // The resources its event moves, as a surplus or a shortage.
    public string buildHelpEspionage(EspionageType eEspionage)
    {
        InfoEspionage pEspionage = infos().espionage(eEspionage);
        // An espionage with no game event gets no help text.
        if (pEspionage.meEventGame == EventGameType.NONE)
        {
            return string.Empty;
        }
        InfoEventGame pEvent = infos().eventGame(pEspionage.meEventGame);
        // Resources are listed when their event change is nonzero, whatever its sign. Whether the
        // text says surplus or shortage comes only from the espionage's mbSurplus flag.
        string zResources = resourceList(r => pEvent.maiResourceChange[(int)r] != 0);
        return TEXT(pEspionage.mbSurplus ? "TEXT_HELP_ESPIONAGE_SURPLUS" : "TEXT_HELP_ESPIONAGE_SHORTAGE", zResources.ToText());
    }

    public string buildHelpResearch(TechnologyType eTechnology, TechnologyLevelType eLevel)
    {
        InfoTechnology pTechnology = infos().technology(eTechnology);
        // The technology's production flags choose the resources, and the level supplies the name
        // and the signed modifier shown in the text.
        string zResources = resourceList(r => pTechnology.mabResouceProduction[(int)r]);
        InfoTechnologyLevel pLevel = infos().technologyLevel(eLevel);
        return TEXT("TEXT_HELP_RESEARCH", pLevel.meName.ToText(), pLevel.miModifier.ToText(NumberFormatOptions.SHOW_SIGN), zResources.ToText());
    }

    // What that many units cost or bring at the market now.
    public string BuildHelpTrade(ResourceType eResource, bool bBuy, int iQuantity)
    {
        // The market is read from the running game client, so this help reflects current prices
        // and works only while a game is loaded.
        IMarketClient pMarket = AppMain.gApp.gameClient().marketClient();
        ITextVariable resourceName = infos().resource(eResource).meName.ToText();
        if (bBuy)
        {
            // The buy text shows the full cost of the quantity as money, computed by the market
            // for that amount.
            return TEXT("TEXT_HELP_TRADE_BUY", iQuantity.ToText(), resourceName, Utils.makeMoney(pMarket.calculateBuyCost(eResource, iQuantity)).ToText());
        }
        return TEXT("TEXT_HELP_TRADE_SELL", iQuantity.ToText(), resourceName, Utils.makeMoney(pMarket.calculateSellRevenue(eResource, iQuantity, 1)).ToText());
    }

    // The buildings that mine, make and use the resource.
    public string buildResourceDescription(ResourceType eResource)
    {
        List<string> minedBy = new List<string>();
        List<string> madeBy = new List<string>();
        List<string> usedBy = new List<string>();
        // A building may appear in several lists, for example when it both uses and makes the
        // resource, and each list keeps building info order.
        foreach (InfoBuilding pBuilding in infos().buildings())
        {
            string zName = TextHelpers.TEXT(pBuilding.meName);
            if (pBuilding.maiResourceMining[(int)eResource] > 0)
            {
                minedBy.Add(zName);
            }
            if (pBuilding.maiResourceOutput[(int)eResource] > 0)
            {
                madeBy.Add(zName);
            }
            if (pBuilding.maiResourceInput[(int)eResource] > 0)
            {
                usedBy.Add(zName);
            }
        }
        List<string> lines = new List<string>();
        // A category with no buildings is left out instead of being shown with an empty list.
        if (minedBy.Count > 0)
        {
            addLine(lines, TEXT("TEXT_HELP_RESOURCE_MINED_BY", GuiUtils.buildCommaAndList(minedBy).ToText()));
        }
        if (madeBy.Count > 0)
        {
            addLine(lines, TEXT("TEXT_HELP_RESOURCE_MADE_BY", GuiUtils.buildCommaAndList(madeBy).ToText()));
        }
        if (usedBy.Count > 0)
        {
            addLine(lines, TEXT("TEXT_HELP_RESOURCE_USED_BY", GuiUtils.buildCommaAndList(usedBy).ToText()));
        }
        return join(lines);
    }

    public string buildHelpBlackMarket()
    {
        // The black market has one fixed text, with no game data in it.
        return TEXT("TEXT_HELP_BLACK_MARKET");
    }
}
