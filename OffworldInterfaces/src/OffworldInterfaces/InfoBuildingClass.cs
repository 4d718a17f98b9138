/*
 * Holds one building class's name and help text ids, an image string, an example building and an
 * order type, all copied from an XML node by ReadData through the IInfos readers; meType
 * reinterprets the inherited miType as a BuildingClassType.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoBuildingClass : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public TextType meHelptext = TextType.NONE;
		public string mzImage = string.Empty;
		public BuildingType meExampleBuilding = BuildingType.NONE;
		public OrderType meOrderType = OrderType.NONE;

		public BuildingClassType meType => (BuildingClassType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Helptext", ref meHelptext);
			infos.readString(node, "zImage", ref mzImage);
			infos.readType(node, "ExampleBuilding", ref meExampleBuilding);
			infos.readType(node, "OrderType", ref meOrderType);
		}
	}
}
