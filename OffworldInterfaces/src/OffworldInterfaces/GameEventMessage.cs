using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about a message being displayed
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventMessage
	{
		
		public PlayerType mePlayer;
		public int miTileID;
		public int miStartTurn;
		public string mzMessage;
		
		public GameEventMessage() { }
		
		/// <summary>
		/// The message can be null. Nothing here substitutes an empty string, and the parameterless
		/// constructor also leaves it null.
		/// </summary>
		public GameEventMessage(PlayerType ePlayer, int iTileID, int iStartTurn, string message)
		{
			mePlayer = ePlayer;
			miTileID = iTileID;
			miStartTurn = iStartTurn;
			mzMessage = message;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data <PlayerType>(stream, ref mePlayer, "Player");
			SimplifyIO.Data(stream, ref miTileID, "TileID");
			SimplifyIO.Data(stream, ref miStartTurn, "StartTurn");
			// The string goes through the same labelled call as the ints.
			SimplifyIO.Data(stream, ref mzMessage, "Message");
		}
	}
}
