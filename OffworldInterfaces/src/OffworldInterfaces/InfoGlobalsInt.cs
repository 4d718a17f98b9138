/*
 * Global integer setting whose single value comes from the iValue entry.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoGlobalsInt : InfoBase 
	{
		public int miValue;

		public GlobalsIntType meType => (GlobalsIntType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readInt(node, "iValue", ref miValue);
		}
	}
}
