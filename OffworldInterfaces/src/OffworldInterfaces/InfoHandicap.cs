/*
 * Data record for one handicap: ReadData reads a name, a description and a set of integer settings
 * from the XML node through infos, one call per field.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoHandicap : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public TextType meDesc = TextType.NONE;
		/// <summary>
		/// Each int is stored exactly as read; nothing in this class scales, limits or checks it.
		/// </summary>
		public int miDebtMultiplier;
		public int miMoney;
		public int miShares;
		public int miStockpileModifier;
		public int miBaseShareModifier;
		public int miClaims;
		public int miProductionModifier;
		public int miAICampaignStock;
		public int miBlackMarketCostModifier;
		public int miBaseResourceModifier;
		public int miAIStockRoll;
		public int miStockpileLifeSupport;
		public int miAISabotageModifier;

		public HandicapType meType => (HandicapType) miType;

	    /// <summary>
	    /// Tags follow the field names: int fields drop the leading m, as miDebtMultiplier reads
	    /// iDebtMultiplier, and text fields drop me, as meDesc reads Desc. A new field is not read
	    /// unless a matching call is added here.
	    /// </summary>
	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Desc", ref meDesc);
			infos.readInt(node, "iDebtMultiplier", ref miDebtMultiplier);
			infos.readInt(node, "iMoney", ref miMoney);
			infos.readInt(node, "iShares", ref miShares);
			infos.readInt(node, "iStockpileModifier", ref miStockpileModifier);
			infos.readInt(node, "iBaseShareModifier", ref miBaseShareModifier);
			infos.readInt(node, "iClaims", ref miClaims);
			infos.readInt(node, "iProductionModifier", ref miProductionModifier);
			infos.readInt(node, "iAICampaignStock", ref miAICampaignStock);
			infos.readInt(node, "iBlackMarketCostModifier", ref miBlackMarketCostModifier);
			infos.readInt(node, "iBaseResourceModifier", ref miBaseResourceModifier);
			infos.readInt(node, "iAIStockRoll", ref miAIStockRoll);
			infos.readInt(node, "iStockpileLifeSupport", ref miStockpileLifeSupport);
			infos.readInt(node, "iAISabotageModifier", ref miAISabotageModifier);
		}
	}
}
