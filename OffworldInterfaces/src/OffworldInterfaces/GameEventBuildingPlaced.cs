using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about buildings being placed, likely due to
	/// being moved
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventBuildingPlaced
	{
		
		public PlayerType mePlayer;
		public BuildingType meBuilding;
		public int mTileID;
		
		public GameEventBuildingPlaced() { }
		
		/// <summary>
		/// Same shape as the construction-started event, but the fields carry m-prefixed names.
		/// </summary>
		public GameEventBuildingPlaced(PlayerType ePlayer, BuildingType eBuilding, int iTileID)
		{
			mePlayer = ePlayer;
			meBuilding = eBuilding;
			mTileID = iTileID;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			// The labels are type names, "PlayerType" and "BuildingType", rather than the field
			// names.
			SimplifyIO.Data <PlayerType>(stream, ref mePlayer, "PlayerType");
			SimplifyIO.Data <BuildingType>(stream, ref meBuilding, "BuildingType");
			SimplifyIO.Data(stream, ref mTileID, "TileID");
		}
	}
}
