using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about HQs being founded
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventHQFound
	{
		
		public int miHQID;
		
		public GameEventHQFound() { }
		
		public GameEventHQFound(int iHQID)
		{
			miHQID = iHQID;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			// The HQ ID is the only field, stored under "HQID".
			SimplifyIO.Data(stream, ref miHQID, "HQID");
		}
	}
}
