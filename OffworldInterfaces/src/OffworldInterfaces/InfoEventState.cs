/*
 * Data record for one event state, filled by ReadData from child values of the given XML node
 * through the infos reader helpers.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoEventState : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public string mzAsset = string.Empty;
		public int miBlackMarketTimeModifier;
		public List<int> maiBuildingClassModifier = new List<int>();

		/// <summary>
		/// Computed on each access from the inherited miType; no separate value is stored.
		/// </summary>
		public EventStateType meType => (EventStateType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readString(node, "zAsset", ref mzAsset);
			infos.readInt(node, "iBlackMarketTimeModifier", ref miBlackMarketTimeModifier);
			// One modifier per building class.
			infos.readIntsByType(maiBuildingClassModifier, infos.buildingClasses().Count, node, "BuildingClassModifier");
		}
	}
}
