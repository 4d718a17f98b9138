/*
 * Data record for one personality: ReadData reads integer settings and then five lists indexed by
 * other record sets, each sized from infos at the time of the read.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoPersonality : InfoBase 
	{
		public TextType meName = TextType.NONE;
		/// <summary>
		/// These ints are stored as read; nothing in this class combines or checks them.
		/// </summary>
		public int miClaimValueModifier;
		public int miUpgradeRoll;
		public int miStockRoll;
		public int miBlackMarketRoll;
		public int miSabotageRoll;
		public int miFoundValueModifier;
		public int miMinEntertainmentValue;
		public int miBestConstructRoll;
		public int miEntertainmentConstructRoll;
		public int miAuctionValueModifier;
		public int miSabotageValueModifier;
		/// <summary>
		/// maiOrderRoll and maiOrderConstructRoll share the order count but come from separate
		/// tags, OrderRoll and OrderConstructRoll.
		/// </summary>
		public List<int> maiOrderRoll = new List<int>();
		public List<int> maiOrderConstructRoll = new List<int>();
		/// <summary>
		/// Sized by infos.HQs(), unlike the order, patent and perk lists, so each list's index
		/// space is that of its own record set.
		/// </summary>
		public List<int> maiHQModifier = new List<int>();
		public List<int> maiPatentValueModifier = new List<int>();
		public List<int> maiPerkValueModifier = new List<int>();

		public PersonalityType meType => (PersonalityType) miType;

	    /// <summary>
	    /// The five counts come from infos during this call, so each list's size follows whatever
	    /// the order, HQ, patent and perk sets hold at that moment.
	    /// </summary>
	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readInt(node, "iClaimValueModifier", ref miClaimValueModifier);
			infos.readInt(node, "iUpgradeRoll", ref miUpgradeRoll);
			infos.readInt(node, "iStockRoll", ref miStockRoll);
			infos.readInt(node, "iBlackMarketRoll", ref miBlackMarketRoll);
			infos.readInt(node, "iSabotageRoll", ref miSabotageRoll);
			infos.readInt(node, "iFoundValueModifier", ref miFoundValueModifier);
			infos.readInt(node, "iMinEntertainmentValue", ref miMinEntertainmentValue);
			infos.readInt(node, "iBestConstructRoll", ref miBestConstructRoll);
			infos.readInt(node, "iEntertainmentConstructRoll", ref miEntertainmentConstructRoll);
			infos.readInt(node, "iAuctionValueModifier", ref miAuctionValueModifier);
			infos.readInt(node, "iSabotageValueModifier", ref miSabotageValueModifier);
			// Indexed by order, HQ, patent and perk.
			infos.readIntsByType(maiOrderRoll, infos.orders().Count, node, "OrderRoll");
			infos.readIntsByType(maiOrderConstructRoll, infos.orders().Count, node, "OrderConstructRoll");
			infos.readIntsByType(maiHQModifier, infos.HQs().Count, node, "HQModifier");
			infos.readIntsByType(maiPatentValueModifier, infos.patents().Count, node, "PatentValueModifier");
			infos.readIntsByType(maiPerkValueModifier, infos.perks().Count, node, "PerkValueModifier");
		}
	}
}
