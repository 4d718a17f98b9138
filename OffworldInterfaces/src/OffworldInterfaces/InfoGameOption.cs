/*
 * Data record for one game option: ReadData reads its texts and a set of flags from the XML node
 * through infos, and meType casts the inherited miType.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoGameOption : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public TextType meDescription = TextType.NONE;
		public TextType meLobbyToggleOutput = TextType.NONE;
		public bool mbDefaultValueSP;
		public bool mbDefaultValueMP;
		public bool mbDefaultValueQM;
		public bool mbMultiPlayerOption;
		public bool mbPriorityOption;

		public GameOptionType meType => (GameOptionType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Description", ref meDescription);
			infos.readType(node, "LobbyToggleOutput", ref meLobbyToggleOutput);
			// Three separate default flags come from the SP, MP and QM tags; nothing in this class
			// chooses which one applies.
			infos.readBool(node, "bDefaultValueSP", ref mbDefaultValueSP);
			infos.readBool(node, "bDefaultValueMP", ref mbDefaultValueMP);
			infos.readBool(node, "bDefaultValueQM", ref mbDefaultValueQM);
			infos.readBool(node, "bMultiPlayerOption", ref mbMultiPlayerOption);
			infos.readBool(node, "bPriorityOption", ref mbPriorityOption);
		}
	}
}
