/*
 * Bond entry: ReadData fills the name text, interest rate, debt percent and one black-market flag
 * from XML. meType turns the index into a BondType.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoBond : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public int miInterestRate;
		public int miDebtPercent;
		public bool mbNoBlackMarketSabotage;

		public BondType meType => (BondType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readInt(node, "iInterestRate", ref miInterestRate);
			infos.readInt(node, "iDebtPercent", ref miDebtPercent);
			infos.readBool(node, "bNoBlackMarketSabotage", ref mbNoBlackMarketSabotage);
		}
	}
}
