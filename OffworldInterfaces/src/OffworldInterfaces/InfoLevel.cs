/*
 * Data record for one level, filled by ReadData with its name, map size, terrain class, latitude,
 * coordinates and a list of per-level flags.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoLevel : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public MapSizeType meMapSize = MapSizeType.NONE;
		public TerrainClassType meTerrainClass = TerrainClassType.NONE;
		public LatitudeType meLatitude = LatitudeType.NONE;
		public int miLatitude;
		public int miLongitude;
		/// <summary>
		/// Filled in place by readBoolsByType, which gets the list itself and a count taken from
		/// infos.levels() at the moment ReadData runs.
		/// </summary>
		public List<bool> mabAdjacentLevel = new List<bool>();

		public LevelType meType => (LevelType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "MapSize", ref meMapSize);
			infos.readType(node, "TerrainClass", ref meTerrainClass);
			infos.readType(node, "Latitude", ref meLatitude);
			infos.readInt(node, "iLatitude", ref miLatitude);
			infos.readInt(node, "iLongitude", ref miLongitude);
			// One flag per level.
			infos.readBoolsByType(mabAdjacentLevel, infos.levels().Count, node, "AdjacentLevel");
		}
	}
}
