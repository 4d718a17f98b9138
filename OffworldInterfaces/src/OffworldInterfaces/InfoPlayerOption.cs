/*
 * Data record for one player option, holding a name and a description text that ReadData reads
 * from the XML node through infos.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoPlayerOption : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public TextType meDescription = TextType.NONE;

		public PlayerOptionType meType => (PlayerOptionType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Description", ref meDescription);
		}
	}
}
