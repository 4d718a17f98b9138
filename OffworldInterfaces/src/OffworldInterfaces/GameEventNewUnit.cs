using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about new units being spawned
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventNewUnit
	{
		
		public int mUnitID;
		public int mTileID;
		
		public GameEventNewUnit() { }
		
		/// <summary>
		/// Both parameters are ints. Unit ID comes first and tile ID second, and a swap still
		/// compiles.
		/// </summary>
		public GameEventNewUnit(int unitID, int tileID)
		{
			mUnitID = unitID;
			mTileID = tileID;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data(stream, ref mUnitID, "UnitID");
			SimplifyIO.Data(stream, ref mTileID, "TileID");
		}
	}
}
