/*
 * Data record for one rules set: ReadData reads a handicap, integer settings and flags from the
 * XML node, then five lists indexed by game option, HQ, resource and sabotage. The list sizes come
 * from infos when ReadData runs.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoRulesSet : InfoBase 
	{
		/// <summary>
		/// A HandicapType, the enum InfoHandicap.meType returns, naming one handicap record.
		/// </summary>
		public HandicapType meHandicap = HandicapType.NONE;
		public int miNumPlayers;
		public int miSeed;
		/// <summary>
		/// Read from an iClaims tag, as InfoHandicap.miClaims is, but from this rules set node;
		/// nothing here combines the two.
		/// </summary>
		public int miClaims;
		public int miGasConsumptionModifier;
		public int miAIFoundMinLevel;
		public int miAIUpgradeRoll;
		public int miAISabotageModifier;
		public bool mbNoAutoBuy;
		public bool mbNoStockMarket;
		public bool mbNoColony;
		public bool mbNoBuySell;
		public bool mbAIStockCheat;
		public bool mbAutoStart;
		public bool mbRevealMapHuman;
		/// <summary>
		/// These lists are passed as plain arguments to the readers, so the objects created here
		/// are the ones filled and kept.
		/// </summary>
		public List<bool> mabGameOption = new List<bool>();
		public List<bool> mabHQInvalidHuman = new List<bool>();
		public List<bool> mabHQInvalidAI = new List<bool>();
		public List<int> maiFreeResources = new List<int>();
		public List<int> maiFreeSabotages = new List<int>();

		public RulesSetType meType => (RulesSetType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Handicap", ref meHandicap);
			infos.readInt(node, "iNumPlayers", ref miNumPlayers);
			infos.readInt(node, "iSeed", ref miSeed);
			infos.readInt(node, "iClaims", ref miClaims);
			infos.readInt(node, "iGasConsumptionModifier", ref miGasConsumptionModifier);
			infos.readInt(node, "iAIFoundMinLevel", ref miAIFoundMinLevel);
			infos.readInt(node, "iAIUpgradeRoll", ref miAIUpgradeRoll);
			infos.readInt(node, "iAISabotageModifier", ref miAISabotageModifier);
			infos.readBool(node, "bNoAutoBuy", ref mbNoAutoBuy);
			infos.readBool(node, "bNoStockMarket", ref mbNoStockMarket);
			infos.readBool(node, "bNoColony", ref mbNoColony);
			infos.readBool(node, "bNoBuySell", ref mbNoBuySell);
			infos.readBool(node, "bAIStockCheat", ref mbAIStockCheat);
			infos.readBool(node, "bAutoStart", ref mbAutoStart);
			infos.readBool(node, "bRevealMapHuman", ref mbRevealMapHuman);
			// One flag per game option, one per HQ, one amount per resource and per sabotage.
			infos.readBoolsByType(mabGameOption, infos.gameOptions().Count, node, "GameOption");
			infos.readBoolsByType(mabHQInvalidHuman, infos.HQs().Count, node, "HQInvalidHuman");
			// Read separately from HQInvalidHuman though both use the HQ count, so the two lists
			// can mark different HQs.
			infos.readBoolsByType(mabHQInvalidAI, infos.HQs().Count, node, "HQInvalidAI");
			infos.readIntsByType(maiFreeResources, infos.resources().Count, node, "FreeResources");
			infos.readIntsByType(maiFreeSabotages, infos.sabotages().Count, node, "FreeSabotages");
		}
	}
}
