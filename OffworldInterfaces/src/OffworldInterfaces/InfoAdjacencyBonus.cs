/*
 * Adjacency-bonus entry with no fields of its own: ReadData reads nothing.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoAdjacencyBonus : InfoBase 
	{
		public AdjacencyBonusType meType => (AdjacencyBonusType) miType;

	    public override void ReadData(XmlNode node, IInfos infos) { }
	}
}
