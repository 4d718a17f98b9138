using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about HQ upgrading
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventHQUpgrade
	{
		
		public int miHQID;
		public HQLevelType meHQSize;
		
		public GameEventHQUpgrade() { }
		
		/// <summary>
		/// HQ ID first, then the new size level.
		/// </summary>
		public GameEventHQUpgrade(int iHQID, HQLevelType eHQSize)
		{
			miHQID = iHQID;
			meHQSize = eHQSize;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data(stream, ref miHQID, "HQID");
			// The size is stored under "HQSize".
			SimplifyIO.Data <HQLevelType>(stream, ref meHQSize, "HQSize");
		}
	}
}
