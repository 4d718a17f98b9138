using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about a player winning or losing
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventPlayerWinLose
	{
		
		public PlayerType mePlayer;
		public bool mbHasWon;
		
		public GameEventPlayerWinLose() { }
		
		/// <summary>
		/// A single flag covers both outcomes: true means the player won, false means the player
		/// lost.
		/// </summary>
		public GameEventPlayerWinLose(PlayerType player, bool hasWon)
		{
			mePlayer = player;
			mbHasWon = hasWon;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			// The label is "WinLosePlayer", not "Player".
			SimplifyIO.Data <PlayerType>(stream, ref mePlayer, "WinLosePlayer");
			SimplifyIO.Data(stream, ref mbHasWon, "HasWon");
		}
	}
}
