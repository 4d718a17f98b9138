using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about shareholder auctions
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventAuction
	{
		
		public AuctionType meType;
		public AuctionState meState;
		public PlayerType meWinningPlayer;
		public int miMoneyAmount;
		public int miData;
		
		/// <summary>
		/// Leaves every field at its language default: the zero member of each enum, and 0 for the
		/// ints.
		/// </summary>
		public GameEventAuction() { }
		
		public GameEventAuction(AuctionType eType, AuctionState eState,PlayerType eWinningPlayer, int iMoneyAmount, int iData)
		{
			meType = eType;
			meState = eState;
			meWinningPlayer = eWinningPlayer;
			miMoneyAmount = iMoneyAmount;
			miData = iData;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			// The string labels name each stored field. Keep every label unchanged when renaming a
			// member, or written data and the field it fills will no longer match.
			SimplifyIO.Data <AuctionType>(stream, ref meType, "AuctionType");
			SimplifyIO.Data <AuctionState>(stream, ref meState, "AuctionState");
			SimplifyIO.Data <PlayerType>(stream, ref meWinningPlayer, "WinningPlayer");
			SimplifyIO.Data(stream, ref miMoneyAmount, "MoneyAmount");
			SimplifyIO.Data(stream, ref miData, "Data");
		}
	}
}
