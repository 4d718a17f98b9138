/*
 * Holds one module definition loaded from XML. ReadData takes the node and the shared IInfos
 * reader and copies the name, asset, counts and flags by ref. It then reads three per-type lists,
 * passing the resource or direction count for each.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace OffworldInterfaces
{    
  public class InfoModule : InfoBase
  {
    public TextType meName = TextType.NONE;
    public string mzAsset = string.Empty;
    public int miPopulation;
    public int miLabor;
    /// <summary>
    /// These lists are created here so each readIntsByType or readBoolsByType call gets a non-null
    /// list; ReadData passes them without ref, so the call cannot swap in another list.
    /// </summary>
    public List<int> maiResourceCost = new List<int>();
    public List<int> maiResourceDemand = new List<int>();
    public List<bool> mabFootprint = new List<bool>();
    public bool mbSpread;
    public bool mbShuttle;
    public bool mbRandomRotation;
    public bool mbReplacesTerrain;

    /// <summary>
    /// Casts the inherited miType integer to ModuleType without any range check.
    /// </summary>
    public ModuleType meType { get { return (ModuleType)miType; } }

    public override void ReadData(XmlNode node, IInfos infos)
    {      
      infos.readType(node, "Name",   ref meName);
      infos.readString(node, "zAsset", ref mzAsset);

      infos.readInt(node,  "iPopulation", ref miPopulation);
      infos.readInt(node,  "iLabor",      ref miLabor);

      infos.readBool(node, "bSpread",           ref mbSpread);
      infos.readBool(node, "bShuttle",          ref mbShuttle);
      infos.readBool(node, "bRandomRotation",   ref mbRandomRotation);
      infos.readBool(node, "bReplacesTerrain",  ref mbReplacesTerrain);

      // Cost and demand are both indexed by resource type, so both pass the resource table's
      // count; Footprint passes the direction count instead.
      infos.readIntsByType(maiResourceCost, infos.resources().Count, node, "ResourceCost");
      infos.readIntsByType(maiResourceDemand, infos.resources().Count, node, "ResourceDemand");
      infos.readBoolsByType(mabFootprint, infos.directions().Count, node, "Footprint");
    }
  }
}
