/*
 * Condition entry: ReadData reads a required HQ level, a money amount and two flags. It then reads
 * per-building and per-resource lists sized from the buildings and resources lists, which must
 * therefore be loaded first.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoCondition : InfoBase 
	{
		public HQLevelType meRequiredHQLevel = HQLevelType.NONE;
		public int miRequiredMoney;
		public bool mbNoWin;
		public bool mbUseDefaultWin;
		public List<int> maiRequiredBuildings = new List<int>();
		public List<int> maiRequiredResources = new List<int>();

		public ConditionType meType => (ConditionType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "RequiredHQLevel", ref meRequiredHQLevel);
			infos.readInt(node, "iRequiredMoney", ref miRequiredMoney);
			infos.readBool(node, "bNoWin", ref mbNoWin);
			infos.readBool(node, "bUseDefaultWin", ref mbUseDefaultWin);
			// Counts per building and per resource.
			infos.readIntsByType(maiRequiredBuildings, infos.buildings().Count, node, "RequiredBuildings");
			// Sized by resources().Count, the same way as the resource lists of InfoBuilding.
			infos.readIntsByType(maiRequiredResources, infos.resources().Count, node, "RequiredResources");
		}
	}
}
