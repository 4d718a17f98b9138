/*
 * Game phase record with no data beyond the inherited miType.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoGamePhase : InfoBase 
	{
		public GamePhaseType meType => (GamePhaseType) miType;

	    public override void ReadData(XmlNode node, IInfos infos) { }
	}
}
