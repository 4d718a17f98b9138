using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about orders being completed
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventOrderComplete
	{
		
		public PlayerType mePlayer;
		public OrderType meOrder;
		public int miData;
		public int miBuildingID;
		
		public GameEventOrderComplete() { }
		
		/// <summary>
		/// iData and iBuildingID are adjacent ints. Passing them in the wrong order compiles
		/// without error.
		/// </summary>
		public GameEventOrderComplete(PlayerType ePlayer, OrderType eOrder, int iData, int iBuildingID)
		{
			mePlayer = ePlayer;
			meOrder = eOrder;
			miData = iData;
			miBuildingID = iBuildingID;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data <PlayerType>(stream, ref mePlayer, "Player");
			SimplifyIO.Data <OrderType>(stream, ref meOrder, "Order");
			SimplifyIO.Data(stream, ref miData, "Data");
			SimplifyIO.Data(stream, ref miBuildingID, "BuildingID");
		}
	}
}
