/*
 * Stores one technology's data: a name text, an integer time, and per-resource flags and costs.
 * With Infos's readers, a missing element keeps the field's default, and both tables are reset to
 * the current resource count, with unlisted resources left false or 0.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoTechnology : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public int miTime;
		public List<bool> mabResouceProduction = new List<bool>();
		public List<int> maiResourceCost = new List<int>();

		public TechnologyType meType => (TechnologyType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readInt(node, "iTime", ref miTime);
			// Both lists are indexed by resource.
			infos.readBoolsByType(mabResouceProduction, infos.resources().Count, node, "ResouceProduction");
			infos.readIntsByType(maiResourceCost, infos.resources().Count, node, "ResourceCost");
		}
	}
}
