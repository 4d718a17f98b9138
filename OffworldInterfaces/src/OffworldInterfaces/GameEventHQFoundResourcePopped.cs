using System.Collections.Generic;
using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about resources popping out of HQs
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventHQFoundResourcePopped
	{
		
		public int miHQID;
		public int mTileID;
		public List<int> mResourceAmounts = new List<int>();
		
		public GameEventHQFoundResourcePopped() { }
		
		/// <summary>
		/// AddRange copies the caller's values, so later edits to that list do not change this
		/// event. A null list throws ArgumentNullException.
		/// </summary>
		public GameEventHQFoundResourcePopped(int iHQID, int tileID, List<int> resourceAmounts)
		{
			miHQID = iHQID;
			mTileID = tileID;
			mResourceAmounts.AddRange(resourceAmounts);
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data(stream, ref miHQID, "HQID");
			SimplifyIO.Data(stream, ref mTileID, "TileID");
			// The label contains a space: "Resource Amounts". It must stay exactly as written.
			SimplifyIO.Data(stream, ref mResourceAmounts, "Resource Amounts");
		}
	}
}
