/*
 * Resource minimum record whose ReadData reads only a name text from the XML node.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoResourceMinimum : InfoBase 
	{
		public TextType meName = TextType.NONE;

		public ResourceMinimumType meType => (ResourceMinimumType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
		}
	}
}
