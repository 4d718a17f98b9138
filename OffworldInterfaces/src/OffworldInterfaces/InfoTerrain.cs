/*
 * Stores a terrain's name text and a usable flag, which reads true only for "1" or "true".
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoTerrain : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public bool mbUsable;

		public TerrainType meType => (TerrainType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readBool(node, "bUsable", ref mbUsable);
		}
	}
}
