/*
 * Data record for one event turn, filled by ReadData with text and option entries read from the
 * XML node through infos.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoEventTurn : InfoBase 
	{
		public TextType meTextTitle = TextType.NONE;
		public TextType meText = TextType.NONE;
		public TextType meTextOption1 = TextType.NONE;
		public TextType meTextOption2 = TextType.NONE;
		public EventTurnOptionType meOption1 = EventTurnOptionType.NONE;
		public EventTurnOptionType meOption2 = EventTurnOptionType.NONE;

		public EventTurnType meType => (EventTurnType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "TextTitle", ref meTextTitle);
			infos.readType(node, "Text", ref meText);
			infos.readType(node, "TextOption1", ref meTextOption1);
			infos.readType(node, "TextOption2", ref meTextOption2);
			// Unlike the four text reads above, these two read EventTurnOptionType values, the
			// enum that InfoEventTurnOption records expose as their meType.
			infos.readType(node, "Option1", ref meOption1);
			infos.readType(node, "Option2", ref meOption2);
		}
	}
}
