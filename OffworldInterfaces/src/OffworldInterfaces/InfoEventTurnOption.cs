/*
 * Event turn option record that holds only its inherited type, since ReadData reads nothing.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoEventTurnOption : InfoBase 
	{
		public EventTurnOptionType meType => (EventTurnOptionType) miType;

	    public override void ReadData(XmlNode node, IInfos infos) { }
	}
}
