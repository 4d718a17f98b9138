/*
 * Data record for one game setup, filled by ReadData with intro texts, a rules set and win and
 * lose condition lists from the XML node.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoGameSetup : InfoBase 
	{
		public TextType meIntroTitle = TextType.NONE;
		public TextType meIntroBody = TextType.NONE;
		public TextType meIntroButton = TextType.NONE;
		public RulesSetType meRulesSet = RulesSetType.NONE;
		/// <summary>
		/// These empty lists are only the value before ReadData; the out arguments there make
		/// readTypeStrings assign the fields, replacing these objects.
		/// </summary>
		public List<ConditionType> winConditions = new List<ConditionType>();
		public List<ConditionType> loseConditions = new List<ConditionType>();

		public GameSetupType meType => (GameSetupType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "IntroTitle", ref meIntroTitle);
			infos.readType(node, "IntroBody", ref meIntroBody);
			infos.readType(node, "IntroButton", ref meIntroButton);
			infos.readType(node, "RulesSet", ref meRulesSet);
			// Lists of condition names, as long as the data makes them.
			infos.readTypeStrings(out winConditions, node, "WinConditions");
			infos.readTypeStrings(out loseConditions, node, "LoseConditions");
		}
	}
}
