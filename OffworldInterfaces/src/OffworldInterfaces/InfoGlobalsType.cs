/*
 * Global type setting kept as an int and read through readType from the zValue entry.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoGlobalsType : InfoBase 
	{
		public int meValue = 0;

		public GlobalsTypeType meType => (GlobalsTypeType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "zValue", ref meValue);
		}
	}
}
