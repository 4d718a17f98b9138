/*
 * Describes one executive with text ids, an icon string, a human flag, a personality and a
 * per-perk count list. The PerkCount read takes infos.perks().Count, so perks must be loaded
 * before executives.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoExecutive : InfoBase
	{
		public bool mbHuman;
		public TextType meName = TextType.NONE;
		public TextType meShortDesc = TextType.NONE;
		public TextType meDesc = TextType.NONE;
		public string mzIcon = string.Empty;
		public PersonalityType mePersonality = PersonalityType.NONE;
		public List<int> maiPerkCount = new List<int>();

		public ExecutiveType meType => (ExecutiveType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "ShortDesc", ref meShortDesc);
			infos.readType(node, "Desc", ref meDesc);
			infos.readString(node, "zIcon", ref mzIcon);
			infos.readBool(node, "bHuman", ref mbHuman);
			infos.readType(node, "Personality", ref mePersonality);
			// For example, with three perk infos loaded, 3 is passed as the count.
			infos.readIntsByType(maiPerkCount, infos.perks().Count, node, "PerkCount");
		}
	}
}
