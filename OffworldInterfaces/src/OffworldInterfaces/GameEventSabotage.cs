using OffworldInterfaces;
using System.Collections.Generic;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about tiles being sabotaged
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventSabotage
	{
		public GameEventSabotage() { }

		/// <summary>
		/// Each of the three lists is copied with AddRange, so later edits by the caller do not
		/// reach the event. A null list throws ArgumentNullException.
		/// </summary>
		public GameEventSabotage(SabotageType eSabotage, int iTileID, PlayerType originalOwner, List<int> affectedTiles, List<int> affectedUnits, List<int> frozenTimes)
		{
			this.meSabotage = eSabotage;
			this.miTileID = iTileID;
			this.meOriginalOwner = originalOwner;
			this.mAffectedTiles.AddRange(affectedTiles);
			this.mAffectedUnits.AddRange(affectedUnits);
			this.mFrozenTimes.AddRange(frozenTimes);
		}

		public SabotageType meSabotage;
		public int miTileID;
		public PlayerType meOriginalOwner;
		
		public List<int> mAffectedTiles = new List<int>();
		public List<int> mAffectedUnits = new List<int>();
		public List<int> mFrozenTimes = new List<int>();


		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data<SabotageType>(stream, ref meSabotage, "Sabotage");
			SimplifyIO.Data(stream, ref miTileID, "TileID");
			// The label contains a space, "Original owner". Labels in this class mix styles, so
			// keep each one exactly as written.
			SimplifyIO.Data<PlayerType>(stream, ref meOriginalOwner, "Original owner");
			SimplifyIO.Data(stream, ref mAffectedTiles, "AffectedTiles");
			SimplifyIO.Data(stream, ref mAffectedUnits, "AffectedUnits");
			SimplifyIO.Data(stream, ref mFrozenTimes, "FrozenTimes");
		}

	}
}
