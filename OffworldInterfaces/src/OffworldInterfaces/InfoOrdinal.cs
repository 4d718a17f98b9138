/*
 * Ordinal record holding only its inherited type; ReadData reads nothing.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoOrdinal : InfoBase 
	{
		public OrdinalType meType => (OrdinalType) miType;

	    public override void ReadData(XmlNode node, IInfos infos) { }
	}
}
