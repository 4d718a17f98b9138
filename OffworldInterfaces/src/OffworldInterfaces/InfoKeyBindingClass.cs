/*
 * Key binding class record whose ReadData reads only the game phase from the XML node.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoKeyBindingClass : InfoBase 
	{
		public GamePhaseType mePhase = GamePhaseType.NONE;

		public KeyBindingClassType meType => (KeyBindingClassType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Phase", ref mePhase);
		}
	}
}
