/*
 * Data record for one order, holding a name and two sounds, EnqueSound and DequeSound, that
 * ReadData reads from the XML node through infos.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoOrder : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public AudioTypeT meEnqueSound = AudioTypeT.NONE;
		public AudioTypeT meDequeSound = AudioTypeT.NONE;

		public OrderType meType => (OrderType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "EnqueSound", ref meEnqueSound);
			infos.readType(node, "DequeSound", ref meDequeSound);
		}
	}
}
