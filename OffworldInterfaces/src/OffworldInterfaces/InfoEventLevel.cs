/*
 * Describes one event level with name and description ids, an appearance probability, a price
 * modifier, an event state, a game option, and two integer lists. ReadData passes modules().Count
 * for StartingModules and buildingClasses().Count for BuildingClassLevels, so both of those info
 * tables must be loaded first.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoEventLevel : InfoBase
	{
		public int miAppearanceProb;
		public int miPriceModifier;
		public TextType meName = TextType.NONE;
		public TextType meDesc = TextType.NONE;
		public EventStateType meEventState = EventStateType.NONE;
		public GameOptionType meGameOption = GameOptionType.NONE;
		/// <summary>
		/// Sized by the module count; the list after it uses the building class count instead.
		/// </summary>
		public List<int> maiStartingModules = new List<int>();
		public List<int> maiBuildingClassLevels = new List<int>();

		public EventLevelType meType => (EventLevelType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Desc", ref meDesc);
			infos.readInt(node, "iAppearanceProb", ref miAppearanceProb);
			infos.readInt(node, "iPriceModifier", ref miPriceModifier);
			infos.readType(node, "EventState", ref meEventState);
			infos.readType(node, "GameOption", ref meGameOption);
			infos.readIntsByType(maiStartingModules, infos.modules().Count, node, "StartingModules");
			infos.readIntsByType(maiBuildingClassLevels, infos.buildingClasses().Count, node, "BuildingClassLevels");
		}
	}
}
