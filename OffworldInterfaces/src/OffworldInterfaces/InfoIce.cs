/*
 * Ice record that keeps only a name text id from the Name entry.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoIce : InfoBase 
	{
		public TextType meName = TextType.NONE;

		public IceType meType => (IceType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
		}
	}
}
