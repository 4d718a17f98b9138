using System;
using OffworldInterfaces;

/// <summary>
/// The HUD's help texts: what an auction, patent, perk, building, order or trade does, built from
/// the game data.
/// </summary>
public class HUDHelpText
{
    const string UI_ISSUE = "The UI toolkit, the missing menu screens, popups and the campaign";

    HUDListener mListener;

    public HUDHelpText(HUDListener listener)
    {
        mListener = listener;
    }

    public static string BuildAuctionDescription(AuctionType eAuction, int iData)
    {
        throw new NotImplementedException(UI_ISSUE);
    }

    public static string BuildPatentInfo(PatentType ePatent)
    {
        throw new NotImplementedException(UI_ISSUE);
    }

    public static string buildHelpConstruct(BuildingType eBuilding, int iLevel)
    {
        throw new NotImplementedException(UI_ISSUE);
    }

    public static string buildHelpConstructResources(BuildingType eBuilding, int iPerkCount)
    {
        throw new NotImplementedException(UI_ISSUE);
    }

    public static string buildHelpPerk(PerkType ePerk)
    {
        throw new NotImplementedException(UI_ISSUE);
    }

    public string buildHelpEspionage(EspionageType eEspionage)
    {
        throw new NotImplementedException(UI_ISSUE);
    }

    public string buildHelpResearch(TechnologyType eTechnology, TechnologyLevelType eLevel)
    {
        throw new NotImplementedException(UI_ISSUE);
    }

    public string BuildHelpTrade(ResourceType eResource, bool bBuy, int iQuantity)
    {
        throw new NotImplementedException(UI_ISSUE);
    }

    public string buildResourceDescription(ResourceType eResource)
    {
        throw new NotImplementedException(UI_ISSUE);
    }

    public string buildHelpBlackMarket()
    {
        throw new NotImplementedException(UI_ISSUE);
    }
}
