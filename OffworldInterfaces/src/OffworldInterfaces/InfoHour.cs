/*
 * Describes one hour: an integer value, a minute count, flags for debt, auction and module, and a
 * per-building closed flag list read with buildings().Count.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoHour : InfoBase 
	{
		public int miValue;
		public int miMinutes;
		public bool mbDebt;
		public bool mbAuction;
		public bool mbModule;
		public List<bool> mabBuildingClosed = new List<bool>();

		public HourType meType => (HourType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readInt(node, "iValue", ref miValue);
			infos.readInt(node, "iMinutes", ref miMinutes);
			infos.readBool(node, "bDebt", ref mbDebt);
			infos.readBool(node, "bAuction", ref mbAuction);
			infos.readBool(node, "bModule", ref mbModule);
			// With ten buildings loaded, 10 is passed as the expected count.
			infos.readBoolsByType(mabBuildingClosed, infos.buildings().Count, node, "BuildingClosed");
		}
	}
}
