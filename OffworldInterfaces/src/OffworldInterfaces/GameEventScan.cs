using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about a scan event, generally for the UI
	/// to present a flashing circle when a Robot scans a tile
	/// being sent from the sim to the UI.
	/// </summary>
	public class GameEventScan
	{
		
		public PlayerType mePlayer;
		public int miTileID;
		
		public GameEventScan() { }
		
		/// <summary>
		/// Player first, then the tile that was scanned.
		/// </summary>
		public GameEventScan(PlayerType ePlayer, int iTileID)
		{
			mePlayer = ePlayer;
			miTileID = iTileID;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			// The labels are "ScanningPlayer" and "ScanningTile" rather than the field names.
			SimplifyIO.Data <PlayerType>(stream, ref mePlayer, "ScanningPlayer");
			SimplifyIO.Data(stream, ref miTileID, "ScanningTile");
		}
	}
}
