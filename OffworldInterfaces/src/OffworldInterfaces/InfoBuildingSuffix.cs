/*
 * Stores a suffix string and a building tank count for one suffix record, both copied from the
 * node's zSuffix and iBuildingTanks entries.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoBuildingSuffix : InfoBase 
	{
		public string mzSuffix = string.Empty;
		public int miBuildingTanks;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readString(node, "zSuffix", ref mzSuffix);
			infos.readInt(node, "iBuildingTanks", ref miBuildingTanks);
		}
	}
}
