/*
 * Black-market entry read from XML. References to other lists (text, sabotage, class, audio) come
 * through readType. Numbers, flags and the icon path come from elements named with i, b and z
 * prefixes. meType gives the entry's own index as a BlackMarketType.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoBlackMarket : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public TextType meHelptext = TextType.NONE;
		public SabotageType meSabotage = SabotageType.NONE;
		public BlackMarketClassType meClass = BlackMarketClassType.NONE;
		public AudioTypeT mePurchaseAudio = AudioTypeT.NONE;
		public string mzIcon = string.Empty;
		public int miAppearanceProb;
		public int miSabotageCount;
		public int miTriggersDefense;
		public int miNewClaims;
		public int miBondRatingChange;
		public int miMinTeams;
		public int miBaseCost;
		public bool mbDelay;
		public bool mbAuction;

		public BlackMarketType meType => (BlackMarketType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			// Element names drop the field prefix, so "Sabotage" fills meSabotage; renaming a
			// field does not change which element it reads.
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Helptext", ref meHelptext);
			infos.readType(node, "Sabotage", ref meSabotage);
			infos.readType(node, "Class", ref meClass);
			infos.readType(node, "PurchaseAudio", ref mePurchaseAudio);
			infos.readString(node, "zIcon", ref mzIcon);
			infos.readInt(node, "iAppearanceProb", ref miAppearanceProb);
			infos.readInt(node, "iSabotageCount", ref miSabotageCount);
			infos.readInt(node, "iTriggersDefense", ref miTriggersDefense);
			infos.readInt(node, "iNewClaims", ref miNewClaims);
			infos.readInt(node, "iBondRatingChange", ref miBondRatingChange);
			infos.readInt(node, "iMinTeams", ref miMinTeams);
			infos.readInt(node, "iBaseCost", ref miBaseCost);
			infos.readBool(node, "bDelay", ref mbDelay);
			infos.readBool(node, "bAuction", ref mbAuction);
		}
	}
}
