/*
 * Global string setting whose single value comes from the zValue entry.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoGlobalsString : InfoBase
	{
		public string mzValue = string.Empty;

		public GlobalsStringType meType => (GlobalsStringType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readString(node, "zValue", ref mzValue);
		}
	}
}
