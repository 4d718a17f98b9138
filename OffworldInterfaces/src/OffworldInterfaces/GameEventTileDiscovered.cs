using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about a tile discovery
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventTileDiscovered
	{
		
		public PlayerType mePlayer;
		public ResourceType meResource;
		public ResourceLevelType meLevel;
		public bool mbGeothermal;
		public int miTileID;
		
		public GameEventTileDiscovered() { }
		
		/// <summary>
		/// The order is player, resource, level, geothermal flag, tile. The enum types differ, but
		/// nothing catches a wrong tile ID.
		/// </summary>
		public GameEventTileDiscovered(PlayerType ePlayer, ResourceType eResource, ResourceLevelType eLevel, bool bGeothermal, int iTileID)
		{
			mePlayer = ePlayer;
			meResource = eResource;
			meLevel = eLevel;
			mbGeothermal = bGeothermal;
			miTileID = iTileID;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data <PlayerType>(stream, ref mePlayer, "PlayerType");
			SimplifyIO.Data <ResourceType>(stream, ref meResource, "ResourceType");
			SimplifyIO.Data <ResourceLevelType>(stream, ref meLevel, "ResourceLevelType");
			SimplifyIO.Data(stream, ref mbGeothermal, "Geothermal");
			SimplifyIO.Data(stream, ref miTileID, "TileID");
		}
	}
}
