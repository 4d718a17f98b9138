/*
 * Data record for one resource level, filled by ReadData with a name, two asset strings, two ints
 * and a flag from the XML node.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoResourceLevel : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public string mzAsset = string.Empty;
		public string mzAssetSuffix = string.Empty;
		public int miRate;
		public int miBuildingTanks;
		public bool mbCanBomb;

		public ResourceLevelType meType => (ResourceLevelType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readString(node, "zAsset", ref mzAsset);
			// The suffix comes from its own tag, zAssetSuffix; nothing here joins it to zAsset.
			infos.readString(node, "zAssetSuffix", ref mzAssetSuffix);
			infos.readInt(node, "iRate", ref miRate);
			infos.readInt(node, "iBuildingTanks", ref miBuildingTanks);
			infos.readBool(node, "bCanBomb", ref mbCanBomb);
		}
	}
}
