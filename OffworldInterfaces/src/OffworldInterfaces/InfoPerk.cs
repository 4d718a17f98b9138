/*
 * Holds one perk definition read from XML. ReadData fills the scalar costs, rolls and flags, then
 * four type references that start at NONE. Last it fills four per-type integer lists, passing the
 * resource, order or sabotage count that IInfos gives for each. All reads go through the shared
 * IInfos reader, in the order the fields are declared.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace OffworldInterfaces
{  
  public class InfoPerk : InfoBase
  {
    public TextType meName = TextType.NONE;
    public string mzIcon = string.Empty;
    public int miAvailableRoll;
    public int miLevelRoll;
    public int miLevelTime;
    public int miCost;
    public int miClaims;
    public int miSabotagesPerUpgrade;
    public int miScreenRow;
    public bool mbForceAvailable;
    public bool mbAuction;
    public bool mbShowGame;
    /// <summary>
    /// These four start at NONE, which is the value each holds when ReadData passes it by ref to
    /// readType.
    /// </summary>
    public HQType meHQUnlock = HQType.NONE;
    public BuildingType meFreeBuilding = BuildingType.NONE;
    public BuildingClassType meBuildingClassLevel = BuildingClassType.NONE;
    public PatentType mePatent = PatentType.NONE;
    /// <summary>
    /// Created here so readIntsByType gets a non-null list; ReadData passes each list without ref,
    /// so the call can fill it but cannot replace it.
    /// </summary>
    public List<int> maiResourceStockpile = new List<int>();
    public List<int> maiResourceProductionModifier = new List<int>();
    public List<int> maiOrderRateModifier = new List<int>();
    public List<int> maiSabotageCount = new List<int>();

    /// <summary>
    /// Casts the inherited miType integer to PerkType without checking its range.
    /// </summary>
    public PerkType meType { get { return (PerkType)miType; } }

    public override void ReadData(XmlNode node, IInfos infos)
    {      
      infos.readType(node, "Name",                  ref meName);
      infos.readString(node,  "zIcon",              ref mzIcon);
      infos.readInt(node,  "iAvailableRoll",        ref miAvailableRoll);
      infos.readInt(node,  "iLevelRoll",            ref miLevelRoll);
      infos.readInt(node,  "iLevelTime",            ref miLevelTime);
      infos.readInt(node,  "iCost",                 ref miCost);
      infos.readInt(node,  "iClaims",               ref miClaims);
      infos.readInt(node,  "iSabotagesPerUpgrade",  ref miSabotagesPerUpgrade);
      infos.readInt(node,  "iScreenRow",            ref miScreenRow);
      infos.readBool(node, "bForceAvailable",       ref mbForceAvailable);
      infos.readBool(node, "bAuction",              ref mbAuction);
      infos.readBool(node, "bShowGame",             ref mbShowGame);   
      infos.readType(node, "HQUnlock",              ref meHQUnlock);
      infos.readType(node, "FreeBuilding",          ref meFreeBuilding);
      infos.readType(node, "BuildingClassLevel",    ref meBuildingClassLevel);
      infos.readType(node, "Patent",                ref mePatent);
      // Stockpile and production modifier are indexed by resource, so both pass the resource
      // count. The next two lists use the order and sabotage tables, so the same index means a
      // type from a different table in each of them.
      infos.readIntsByType(maiResourceStockpile,    infos.resources().Count, node, "ResourceStockpile");
      infos.readIntsByType(maiResourceProductionModifier, infos.resources().Count, node, "ResourceProductionModifier");
      infos.readIntsByType(maiOrderRateModifier,    infos.orders().Count,    node, "OrderRateModifier");
      infos.readIntsByType(maiSabotageCount,        infos.sabotages().Count, node, "SabotageCount");
    }
  }
}
