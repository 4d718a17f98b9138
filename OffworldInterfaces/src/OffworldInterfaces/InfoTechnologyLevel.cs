/*
 * Stores a technology level's name text and integer modifier. Each keeps its default when its XML
 * element is missing or empty.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoTechnologyLevel : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public int miModifier;

		public TechnologyLevelType meType => (TechnologyLevelType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readInt(node, "iModifier", ref miModifier);
		}
	}
}
