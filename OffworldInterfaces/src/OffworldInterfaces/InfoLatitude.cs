/*
 * Data record for one latitude, holding a name and two integers, iBase and iRange, that ReadData
 * reads from the XML node.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoLatitude : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public int miBase;
		public int miRange;

		public LatitudeType meType => (LatitudeType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readInt(node, "iBase", ref miBase);
			infos.readInt(node, "iRange", ref miRange);
		}
	}
}
