/*
 * Data record for one HQ level, holding a name text and a foley sound string that ReadData reads
 * from the XML node.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoHQLevel : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public string mzFoleySound = string.Empty;

		public HQLevelType meType => (HQLevelType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readString(node, "zFoleySound", ref mzFoleySound);
		}
	}
}
