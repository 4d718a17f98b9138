using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about a building beginning construction
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventBuildingConstructionStarted
	{
		
		public PlayerType player;
		public BuildingType building;
		public int tileID;
		
		public GameEventBuildingConstructionStarted() { }
		
		/// <summary>
		/// The parameters share the field names, so the this. qualifiers are required. Without them
		/// each line would assign a parameter to itself.
		/// </summary>
		public GameEventBuildingConstructionStarted(PlayerType player, BuildingType building, int tileID)
		{
			this.player = player;
			this.building = building;
			this.tileID = tileID;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			// These labels name the types rather than the fields. Keep them as they are.
			SimplifyIO.Data <PlayerType>(stream, ref player, "PlayerType");
			SimplifyIO.Data <BuildingType>(stream, ref building, "BuildingType");
			SimplifyIO.Data(stream, ref tileID, "TileID");
		}
	}
}
