/*
 * Building entry read from XML. ReadData fills the text, class, level, key, ice and audio
 * references through readType, then the asset paths as strings, then numbers and flags. Last come
 * four per-resource lists. Their sizes are taken from infos.resources().Count, so the resource
 * entries must be loaded before any building is read, and each list then has one slot per
 * resource.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoBuilding : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public BuildingClassType meClass = BuildingClassType.NONE;
		public HQLevelType meMinLevel = HQLevelType.NONE;
		public KeyBindingType meKeyBinding = KeyBindingType.NONE;
		public IceType meRequiredIce = IceType.NONE;
		public WorldAudioType meWorldAudio = WorldAudioType.NONE;
		public AudioTypeT meConstructionStartedAudio = AudioTypeT.NONE;
		public AudioTypeT meConstructionCompleteAudio = AudioTypeT.NONE;
		public string mzImageAsset = string.Empty;
		public string mzBuildingAsset = string.Empty;
		public string mzConstructionAsset = string.Empty;
		public string mzDestroyedAsset = string.Empty;
		public string mzTransportAsset = string.Empty;
		public string mzPreviewAsset = string.Empty;
		/// <summary>
		/// Only three connector assets exist, keyed by the E, SE and SW suffixes; there are no
		/// fields for the other directions.
		/// </summary>
		public string mzConnectorAssetE = string.Empty;
		public string mzConnectorAssetSE = string.Empty;
		public string mzConnectorAssetSW = string.Empty;
		public int miEntertainment;
		public int miMinLevelPerHQ;
		public int miConstructionThreshold;
		public int miBaseCost;
		public bool mbUsesLevelSuffix;
		public bool mbGeothermal;
		public bool mbSelfInput;
		public bool mbReplacesTerrain;
		public bool mbConnections;
		public bool mbRequiresHQ;
		public bool mbAllValid;
		public bool mbShowConstructionText;
		/// <summary>
		/// Each building owns its four lists, created empty and filled by ReadData; the same index
		/// in all four refers to the same resource.
		/// </summary>
		public List<int> maiResourceMining = new List<int>();
		public List<int> maiResourceOutput = new List<int>();
		public List<int> maiResourceInput = new List<int>();
		public List<int> maiResourceCost = new List<int>();

		/// <summary>
		/// meType is only meaningful after Infos sets miType; before that, miType is -1.
		/// </summary>
		public BuildingType meType => (BuildingType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Class", ref meClass);
			infos.readType(node, "MinLevel", ref meMinLevel);
			infos.readType(node, "KeyBinding", ref meKeyBinding);
			infos.readType(node, "RequiredIce", ref meRequiredIce);
			infos.readType(node, "WorldAudio", ref meWorldAudio);
			infos.readType(node, "ConstructionStartedAudio", ref meConstructionStartedAudio);
			infos.readType(node, "ConstructionCompleteAudio", ref meConstructionCompleteAudio);
			infos.readString(node, "zImageAsset", ref mzImageAsset);
			infos.readString(node, "zBuildingAsset", ref mzBuildingAsset);
			infos.readString(node, "zConstructionAsset", ref mzConstructionAsset);
			infos.readString(node, "zDestroyedAsset", ref mzDestroyedAsset);
			infos.readString(node, "zTransportAsset", ref mzTransportAsset);
			infos.readString(node, "zPreviewAsset", ref mzPreviewAsset);
			infos.readString(node, "zConnectorAssetE", ref mzConnectorAssetE);
			infos.readString(node, "zConnectorAssetSE", ref mzConnectorAssetSE);
			infos.readString(node, "zConnectorAssetSW", ref mzConnectorAssetSW);
			infos.readInt(node, "iEntertainment", ref miEntertainment);
			infos.readInt(node, "iMinLevelPerHQ", ref miMinLevelPerHQ);
			infos.readInt(node, "iConstructionThreshold", ref miConstructionThreshold);
			infos.readInt(node, "iBaseCost", ref miBaseCost);
			infos.readBool(node, "bUsesLevelSuffix", ref mbUsesLevelSuffix);
			infos.readBool(node, "bGeothermal", ref mbGeothermal);
			infos.readBool(node, "bSelfInput", ref mbSelfInput);
			infos.readBool(node, "bReplacesTerrain", ref mbReplacesTerrain);
			infos.readBool(node, "bConnections", ref mbConnections);
			infos.readBool(node, "bRequiresHQ", ref mbRequiresHQ);
			infos.readBool(node, "bAllValid", ref mbAllValid);
			infos.readBool(node, "bShowConstructionText", ref mbShowConstructionText);
			// The resource lists are indexed by resource.
			infos.readIntsByType(maiResourceMining, infos.resources().Count, node, "ResourceMining");
			// Each call reads infos.resources().Count again, so all four lists get the same length
			// as long as the resource list does not change during the read.
			infos.readIntsByType(maiResourceOutput, infos.resources().Count, node, "ResourceOutput");
			infos.readIntsByType(maiResourceInput, infos.resources().Count, node, "ResourceInput");
			infos.readIntsByType(maiResourceCost, infos.resources().Count, node, "ResourceCost");
		}
	}
}
