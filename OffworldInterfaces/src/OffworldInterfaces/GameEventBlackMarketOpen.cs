using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about a black market opening
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventBlackMarketOpen
	{
		
		public PlayerType mePlayer;
		
		public GameEventBlackMarketOpen() { }
		
		public GameEventBlackMarketOpen(PlayerType ePlayer)
		{
			mePlayer = ePlayer;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			// The label is "PlayerType", not the field name. Changing it changes the stored key.
			SimplifyIO.Data <PlayerType>(stream, ref mePlayer, "PlayerType");
		}
	}
}
