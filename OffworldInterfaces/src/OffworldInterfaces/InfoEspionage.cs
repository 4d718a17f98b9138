/*
 * Espionage entry: ReadData reads its name text and an EventGameType reference, then time, cost,
 * percent and a surplus flag. meType gives its index as an EspionageType.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoEspionage : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public EventGameType meEventGame = EventGameType.NONE;
		public int miTime;
		public int miCost;
		public int miPercent;
		public bool mbSurplus;

		public EspionageType meType => (EspionageType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "EventGame", ref meEventGame);
			infos.readInt(node, "iTime", ref miTime);
			infos.readInt(node, "iCost", ref miCost);
			infos.readInt(node, "iPercent", ref miPercent);
			infos.readBool(node, "bSurplus", ref mbSurplus);
		}
	}
}
