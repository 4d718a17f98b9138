/*
 * Holds one scenario definition read from XML. ReadData fills three text keys, a tutorial flag,
 * three strings and a list of prerequisite names through the shared IInfos reader.
 */
using System.Collections.Generic;
using System.Xml;

namespace OffworldInterfaces
{
  public class InfoScenario : InfoBase
  {
    public TextType meName = TextType.NONE;
    public TextType meTooltip = TextType.NONE;
    public TextType meDescription = TextType.NONE;
    public string mzBackgroundAsset = string.Empty;
    /// <summary>
    /// Starts at ModPath.NoMod rather than empty, and that is the value readString receives by ref
    /// for zMod.
    /// </summary>
    public string mzModName = ModPath.NoMod;
    public string mzGameSetup = string.Empty;
    public List<string> prerequisites = new List<string>();
    public bool mbTutorial;

    public ScenarioType meType { get { return (ScenarioType)miType; } }

    public override void ReadData(XmlNode node, IInfos infos)
    {
      infos.readType <TextType>(node, "Name",             ref meName);
      infos.readType <TextType>(node, "Tooltip",          ref meTooltip);
      infos.readType <TextType>(node, "Description",      ref meDescription);
      infos.readBool            (node, "bTutorial",       ref mbTutorial);
      infos.readString          (node, "zBackgroundAsset",ref mzBackgroundAsset);
      infos.readString          (node, "zMod",            ref mzModName);
      infos.readString          (node, "zGameSetup",      ref mzGameSetup); 

      // Because prerequisites is an out argument, readStrings must assign it, so the list made by
      // the field initializer is always replaced here.
      infos.readStrings(out prerequisites, node, "Prerequisites");
    }
  }
}
