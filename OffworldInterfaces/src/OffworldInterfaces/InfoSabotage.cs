/*
 * Data record for one sabotage: ReadData reads texts, a unit, sounds, asset strings, integer
 * values and flags from the XML node, one read call per field. The calls follow the declaration
 * order, grouped by kind, and every value is stored as read with no cross-checks between fields.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoSabotage : InfoBase 
	{
		/// <summary>
		/// Four TextType fields, each read from its own tag with no fallback between them in this
		/// class.
		/// </summary>
		public TextType meName = TextType.NONE;
		public TextType meHelptext = TextType.NONE;
		public TextType meAppearanceText = TextType.NONE;
		public TextType meDefenderAlert = TextType.NONE;
		/// <summary>
		/// A UnitType, the same enum as InfoGlobals.CLAIM_UNIT and SHIP_UNIT.
		/// </summary>
		public UnitType meUnit = UnitType.NONE;
		/// <summary>
		/// One AudioTypeT per role, attacker, defender, third party and auction, each read from its
		/// own tag.
		/// </summary>
		public AudioTypeT meAttackerAudio = AudioTypeT.NONE;
		public AudioTypeT meDefenderAudio = AudioTypeT.NONE;
		public AudioTypeT meThirdPartyAudio = AudioTypeT.NONE;
		public AudioTypeT meAuctionAudio = AudioTypeT.NONE;
		/// <summary>
		/// Five asset strings, each read from a tag named like the field without its leading m, as
		/// mzIcon reads zIcon.
		/// </summary>
		public string mzAsset = string.Empty;
		public string mzIcon = string.Empty;
		public string mzChainAsset = string.Empty;
		public string mzTileAsset = string.Empty;
		public string mzUnitAsset = string.Empty;
		/// <summary>
		/// Integer settings stored as read; no range or sign is enforced in this class.
		/// </summary>
		public int miCount;
		public int miTakeoverTime;
		public int miDamageBuilding;
		public int miResourceLevelChange;
		public int miPlunderQuantity;
		public int miHarvestQuantity;
		public int miDestroyUnitRange;
		public int miEffectRange;
		public int miEffectLength;
		public int miEffectTime;
		public int miDefendTime;
		/// <summary>
		/// The building flags are independent booleans; nothing here stops more than one of them
		/// from being true together.
		/// </summary>
		public bool mbFreezeBuilding;
		public bool mbDoubleBuilding;
		public bool mbHalfBuilding;
		public bool mbOverloadBuilding;
		public bool mbVirusBuilding;
		public bool mbTriggersDefense;
		public bool mbRevealBuilding;
		public bool mbNewResource;
		public bool mbDefendSabotage;
		public bool mbAuctionTile;
		public bool mbWrongBuilding;
		public bool mbMPOnly;
		public bool mbHostile;
		public bool mbAnnounce;

		public SabotageType meType => (SabotageType) miType;

	    /// <summary>
	    /// Tags drop the leading m of each field name, or me for types, as mbMPOnly reads bMPOnly
	    /// and meHelptext reads Helptext; a field added above is not read here unless a matching
	    /// call is added.
	    /// </summary>
	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Helptext", ref meHelptext);
			infos.readType(node, "AppearanceText", ref meAppearanceText);
			infos.readType(node, "DefenderAlert", ref meDefenderAlert);
			infos.readType(node, "Unit", ref meUnit);
			infos.readType(node, "AttackerAudio", ref meAttackerAudio);
			infos.readType(node, "DefenderAudio", ref meDefenderAudio);
			infos.readType(node, "ThirdPartyAudio", ref meThirdPartyAudio);
			infos.readType(node, "AuctionAudio", ref meAuctionAudio);
			infos.readString(node, "zAsset", ref mzAsset);
			infos.readString(node, "zIcon", ref mzIcon);
			infos.readString(node, "zChainAsset", ref mzChainAsset);
			infos.readString(node, "zTileAsset", ref mzTileAsset);
			infos.readString(node, "zUnitAsset", ref mzUnitAsset);
			infos.readInt(node, "iCount", ref miCount);
			infos.readInt(node, "iTakeoverTime", ref miTakeoverTime);
			infos.readInt(node, "iDamageBuilding", ref miDamageBuilding);
			infos.readInt(node, "iResourceLevelChange", ref miResourceLevelChange);
			infos.readInt(node, "iPlunderQuantity", ref miPlunderQuantity);
			infos.readInt(node, "iHarvestQuantity", ref miHarvestQuantity);
			infos.readInt(node, "iDestroyUnitRange", ref miDestroyUnitRange);
			infos.readInt(node, "iEffectRange", ref miEffectRange);
			infos.readInt(node, "iEffectLength", ref miEffectLength);
			infos.readInt(node, "iEffectTime", ref miEffectTime);
			infos.readInt(node, "iDefendTime", ref miDefendTime);
			infos.readBool(node, "bFreezeBuilding", ref mbFreezeBuilding);
			infos.readBool(node, "bDoubleBuilding", ref mbDoubleBuilding);
			infos.readBool(node, "bHalfBuilding", ref mbHalfBuilding);
			infos.readBool(node, "bOverloadBuilding", ref mbOverloadBuilding);
			infos.readBool(node, "bVirusBuilding", ref mbVirusBuilding);
			infos.readBool(node, "bTriggersDefense", ref mbTriggersDefense);
			infos.readBool(node, "bRevealBuilding", ref mbRevealBuilding);
			infos.readBool(node, "bNewResource", ref mbNewResource);
			infos.readBool(node, "bDefendSabotage", ref mbDefendSabotage);
			infos.readBool(node, "bAuctionTile", ref mbAuctionTile);
			infos.readBool(node, "bWrongBuilding", ref mbWrongBuilding);
			infos.readBool(node, "bMPOnly", ref mbMPOnly);
			infos.readBool(node, "bHostile", ref mbHostile);
			infos.readBool(node, "bAnnounce", ref mbAnnounce);
		}
	}
}
