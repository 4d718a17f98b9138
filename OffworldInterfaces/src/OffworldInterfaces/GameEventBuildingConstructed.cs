using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about buildings constructions
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventBuildingConstructed
	{
		
		public PlayerType mePlayer;
		public BuildingType meBuilding;
		public int miTileID;
		public bool mbFirstOfClassConstructed;

		public GameEventBuildingConstructed() { }
		
		/// <summary>
		/// The parameters come in field order. Only the last argument is a bool, so a swapped tile
		/// ID and flag will not compile.
		/// </summary>
		public GameEventBuildingConstructed(PlayerType ePlayer, BuildingType eBuilding, int iTileID, bool firstOfClassConstructed)
		{
			mePlayer = ePlayer;
			meBuilding = eBuilding;
			miTileID = iTileID;
			mbFirstOfClassConstructed = firstOfClassConstructed;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data <PlayerType>(stream, ref mePlayer, "Player");
			SimplifyIO.Data <BuildingType>(stream, ref meBuilding, "Building");
			SimplifyIO.Data(stream, ref miTileID, "TileID");
			// Labels drop the m/i/b prefixes. Keep them stable even if the fields are renamed.
			SimplifyIO.Data(stream, ref mbFirstOfClassConstructed, "FirstOfClassConstructed");
		}
	}
}
