/*
 * Direction record with no fields of its own, so ReadData reads nothing.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoDirection : InfoBase 
	{
		public DirectionType meType => (DirectionType) miType;

	    public override void ReadData(XmlNode node, IInfos infos) { }
	}
}
