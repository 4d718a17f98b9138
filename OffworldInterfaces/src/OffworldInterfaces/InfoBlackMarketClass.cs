/*
 * Black-market class entry with no data beyond its index and name; ReadData is empty.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoBlackMarketClass : InfoBase 
	{
		public BlackMarketClassType meType => (BlackMarketClassType) miType;

	    public override void ReadData(XmlNode node, IInfos infos) { }
	}
}
