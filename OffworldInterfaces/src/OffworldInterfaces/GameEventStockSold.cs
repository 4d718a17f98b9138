using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about Stock being sold
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventStockSold
	{
		
		public PlayerType meSellingPlayer;
		public PlayerType meSoldPlayer;
		public int miNumShares;
		
		public GameEventStockSold() { }
		
		/// <summary>
		/// Seller first, then the player whose shares were sold. Both are PlayerType, so reversed
		/// arguments compile silently.
		/// </summary>
		public GameEventStockSold(PlayerType eSellingPlayer, PlayerType eSoldPlayer, int iNumShares)
		{
			meSellingPlayer = eSellingPlayer;
			meSoldPlayer = eSoldPlayer;
			miNumShares = iNumShares;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data <PlayerType>(stream, ref meSellingPlayer, "SellingPlayer");
			SimplifyIO.Data <PlayerType>(stream, ref meSoldPlayer, "SoldPlayer");
			SimplifyIO.Data(stream, ref miNumShares, "NumShares");
		}
	}
}
