/*
 * Stores a terrain class's name and description texts and an integer size modifier. An unknown
 * text name is logged and stored as -1.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoTerrainClass : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public TextType meDesc = TextType.NONE;
		public int miSizeModifier;

		public TerrainClassType meType => (TerrainClassType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Desc", ref meDesc);
			infos.readInt(node, "iSizeModifier", ref miSizeModifier);
		}
	}
}
