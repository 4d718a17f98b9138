/*
 * Data record for one height, holding a name text and an asset string read from the XML node by
 * ReadData.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoHeight : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public string mzAsset = string.Empty;

		public HeightType meType => (HeightType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readString(node, "zAsset", ref mzAsset);
		}
	}
}
