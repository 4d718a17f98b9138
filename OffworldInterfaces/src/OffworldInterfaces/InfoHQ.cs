/*
 * Describes one headquarters type: text ids, asset and icon strings, claim counts, several integer
 * modifiers, behaviour flags, base and gas resources, a key binding, audio lists and many per-type
 * integer and boolean lists. ReadData reads scalars first, then the lists. Those lists are read
 * with a count taken from another info table: HQLevels, resources, orders, directions or
 * buildings. Every one of those tables must be loaded before HQ records.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;

	using UnityEngine;

	using System.Xml;

	public class InfoHQ : InfoBase 
	{
		public bool mbReplacesTerrain;
		public int miClaims;
		public int miClaimsPerUpgrade;
		public int miBaseResourceModifier;
		public int miHQBonusModifier;
		public int miMovementModifier;
		public int miBlackMarketTimeModifier;
		public int miFrozenEffectModifier = 0;
		public int miEntertainmentDemand;
		public int miAIGeothermalWeight;
		public bool mbConvertHQs;
		public bool mbAdjacentInputBonus;
		public bool mbEarlyEventAnnounce;
		public TextType meName = TextType.NONE;
		public TextType meBonusText = TextType.NONE;
		public string mzAsset = string.Empty;
		public string mzHatchAsset = string.Empty;
		public string mzFoundButtonAsset = string.Empty;
		public string mzFootprintIcon = string.Empty;
		public ResourceType meBaseResource = ResourceType.NONE;
		public ResourceType meGasResource = ResourceType.NONE;
		public KeyBindingType meKeyBinding = KeyBindingType.NONE;
		/// <summary>
		/// Read with HQLevels().Count, giving one audio entry slot per HQ level.
		/// </summary>
		public List<WorldAudioType> mezUpgradeAnimationAudio = new List<WorldAudioType>();
		/// <summary>
		/// These four audio lists are filled through out parameters, so ReadData replaces each with
		/// whatever list readTypeStrings assigns and the initial instance here is dropped.
		/// </summary>
		public List<AudioTypeT> mazFoundAudio1st = new List<AudioTypeT>();
		public List<AudioTypeT> mazFoundAudio3rd = new List<AudioTypeT>();
		public List<AudioTypeT> mazUpgradeAudio1st = new List<AudioTypeT>();
		public List<AudioTypeT> mazUpgradeAudio3rd = new List<AudioTypeT>();
		/// <summary>
		/// This list and the AI lists below are indexed by resource and read with
		/// resources().Count.
		/// </summary>
		public List<int> maiInitialStockpile = new List<int>();
		public List<int> maiUpgradeResource = new List<int>();
		public List<int> maiLifeSupport = new List<int>();
		/// <summary>
		/// Indexed by order, not resource; read with orders().Count.
		/// </summary>
		public List<int> maiOrderRate = new List<int>();
		public List<int> maiAIResourcePresence = new List<int>();
		public List<int> maiAIResourceWeight = new List<int>();
		public List<int> maiAIResourceNearby = new List<int>();
		/// <summary>
		/// One flag per direction, read with directions().Count.
		/// </summary>
		public List<bool> mabFootprint = new List<bool>();
		/// <summary>
		/// One flag per building, read with buildings().Count.
		/// </summary>
		public List<bool> mabBuildingValid = new List<bool>();

		public HQType meType => (HQType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "BonusText", ref meBonusText);
			infos.readString(node, "zAsset", ref mzAsset);
			infos.readString(node, "zHatchAsset", ref mzHatchAsset);
			infos.readString(node, "zFoundButtonAsset", ref mzFoundButtonAsset);
			infos.readString(node, "zFootprintIcon", ref mzFootprintIcon);
			infos.readBool(node, "bReplacesTerrain", ref mbReplacesTerrain);
			infos.readInt(node, "iClaims", ref miClaims);
			infos.readInt(node, "iClaimsPerUpgrade", ref miClaimsPerUpgrade);
			infos.readInt(node, "iBaseResourceModifier", ref miBaseResourceModifier);
			infos.readInt(node, "iHQBonusModifier", ref miHQBonusModifier);
			infos.readInt(node, "iMovementModifier", ref miMovementModifier);
			infos.readInt(node, "iBlackMarketTimeModifier", ref miBlackMarketTimeModifier);
			infos.readInt(node, "iFrozenEffectModifier", ref miFrozenEffectModifier);
			infos.readInt(node, "iEntertainmentDemand", ref miEntertainmentDemand);
			infos.readInt(node, "iAIGeothermalWeight", ref miAIGeothermalWeight);
			infos.readBool(node, "bConvertHQs", ref mbConvertHQs);
			infos.readBool(node, "bAdjacentInputBonus", ref mbAdjacentInputBonus);
			infos.readBool(node, "bEarlyEventAnnounce", ref mbEarlyEventAnnounce);
			infos.readType(node, "BaseResource", ref meBaseResource);
			infos.readType(node, "GasResource", ref meGasResource);
			infos.readType(node, "KeyBinding", ref meKeyBinding);
			infos.readTypesByType(mezUpgradeAnimationAudio, infos.HQLevels().Count, node, "UpgradeAnimationAudio");
			infos.readTypeStrings(out mazFoundAudio1st, node, "FoundAudio1st");
			infos.readTypeStrings(out mazFoundAudio3rd, node, "FoundAudio3rd");
			infos.readTypeStrings(out mazUpgradeAudio1st, node, "UpgradeAudio1st");
			infos.readTypeStrings(out mazUpgradeAudio3rd, node, "UpgradeAudio3rd");
			infos.readIntsByType(maiInitialStockpile, infos.resources().Count, node, "InitialStockpile");
			infos.readIntsByType(maiUpgradeResource, infos.resources().Count, node, "UpgradeResource");
			infos.readIntsByType(maiLifeSupport, infos.resources().Count, node, "LifeSupport");
			infos.readIntsByType(maiOrderRate, infos.orders().Count, node, "OrderRate");
			infos.readIntsByType(maiAIResourcePresence, infos.resources().Count, node, "AIResourcePresence");
			infos.readIntsByType(maiAIResourceWeight, infos.resources().Count, node, "AIResourceWeight");
			infos.readIntsByType(maiAIResourceNearby, infos.resources().Count, node, "AIResourceNearby");
			infos.readBoolsByType(mabFootprint, infos.directions().Count, node, "Footprint");
			infos.readBoolsByType(mabBuildingValid, infos.buildings().Count, node, "BuildingValid");
		}
	}
}
