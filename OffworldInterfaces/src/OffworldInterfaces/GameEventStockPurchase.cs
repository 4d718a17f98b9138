using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information a stock being purchased
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventStockPurchase
	{
		
		public PlayerType meBuyingPlayer;
		public PlayerType meBoughtPlayer;
		public int miNumShares;
		
		public GameEventStockPurchase() { }
		
		/// <summary>
		/// Both players are PlayerType. The buyer comes first, then the player whose shares were
		/// bought, and reversing them compiles silently.
		/// </summary>
		public GameEventStockPurchase(PlayerType eBuyingPlayer, PlayerType eBoughtPlayer, int iNumShares)
		{
			meBuyingPlayer = eBuyingPlayer;
			meBoughtPlayer = eBoughtPlayer;
			miNumShares = iNumShares;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data <PlayerType>(stream, ref meBuyingPlayer, "BuyingPlayer");
			SimplifyIO.Data <PlayerType>(stream, ref meBoughtPlayer, "BoughtPlayer");
			SimplifyIO.Data(stream, ref miNumShares, "NumShares");
		}
	}
}
