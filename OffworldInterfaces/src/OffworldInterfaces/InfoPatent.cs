/*
 * Data record for one patent: ReadData reads single types, ints and flags from the XML node, then
 * five resource-indexed lists. The scalars are stored as read, and the lists are sized from the
 * resource count infos holds when ReadData runs.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoPatent : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public AudioTypeT meAudio = AudioTypeT.NONE;
		/// <summary>
		/// A ResourceType value, the same enum InfoResource.meType returns, so it names one entry
		/// in the resource set the lists below are indexed by.
		/// </summary>
		public ResourceType meBuildingFreeResource = ResourceType.NONE;
		public int miTime;
		public int miEntertainmentModifier;
		public int miAdjacentHQSabotageModifier;
		public int miDebtCut;
		public int miPowerConsumptionModifier;
		public int miConnectedHQPowerProductionModifier;
		public bool mbRecycleScrap;
		public bool mbAdjacentMining;
		public bool mbTeleportation;
		/// <summary>
		/// The list objects created here stay in place: readIntsByType and readBoolsByType receive
		/// them as plain arguments and cannot replace the field, only fill it.
		/// </summary>
		public List<int> maiResourceCost = new List<int>();
		public List<int> maiResourceCapacity = new List<int>();
		public List<int> maiResourceStockpile = new List<int>();
		public List<bool> mabAlternateGasResource = new List<bool>();
		public List<bool> mabAlternatePowerResource = new List<bool>();

		public PatentType meType => (PatentType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Audio", ref meAudio);
			infos.readType(node, "BuildingFreeResource", ref meBuildingFreeResource);
			infos.readInt(node, "iTime", ref miTime);
			infos.readInt(node, "iEntertainmentModifier", ref miEntertainmentModifier);
			infos.readInt(node, "iAdjacentHQSabotageModifier", ref miAdjacentHQSabotageModifier);
			infos.readInt(node, "iDebtCut", ref miDebtCut);
			infos.readInt(node, "iPowerConsumptionModifier", ref miPowerConsumptionModifier);
			infos.readInt(node, "iConnectedHQPowerProductionModifier", ref miConnectedHQPowerProductionModifier);
			infos.readBool(node, "bRecycleScrap", ref mbRecycleScrap);
			infos.readBool(node, "bAdjacentMining", ref mbAdjacentMining);
			infos.readBool(node, "bTeleportation", ref mbTeleportation);
			// The lists are indexed by resource.
			infos.readIntsByType(maiResourceCost, infos.resources().Count, node, "ResourceCost");
			// infos.resources() is asked for its count once per list; all five read the same count
			// only if the resource set does not change between these calls.
			infos.readIntsByType(maiResourceCapacity, infos.resources().Count, node, "ResourceCapacity");
			infos.readIntsByType(maiResourceStockpile, infos.resources().Count, node, "ResourceStockpile");
			infos.readBoolsByType(mabAlternateGasResource, infos.resources().Count, node, "AlternateGasResource");
			infos.readBoolsByType(mabAlternatePowerResource, infos.resources().Count, node, "AlternatePowerResource");
		}
	}
}
