/*
 * Data record for one map size: ReadData reads a name, a description and integer width and height
 * from the XML node, stored as read.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoMapSize : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public TextType meDesc = TextType.NONE;
		public int miWidth;
		public int miHeight;

		public MapSizeType meType => (MapSizeType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Desc", ref meDesc);
			infos.readInt(node, "iWidth", ref miWidth);
			infos.readInt(node, "iHeight", ref miHeight);
		}
	}
}
