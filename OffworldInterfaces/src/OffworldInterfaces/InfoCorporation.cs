/*
 * Corporation record that keeps only a name text id read from the Name entry; meType casts the
 * inherited miType.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoCorporation : InfoBase 
	{
		public TextType meName = TextType.NONE;

		public CorporationType meType => (CorporationType) miType;

        public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
		}
	}
}
