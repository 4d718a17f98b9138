using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Info that will be presented by the message UI panel.
	/// </summary>
	public class MessageInfo
	{
		public string mzText;
		public AudioTypeT meAudio;
		public int miID;
		public int miStartTurn;
		public int miUpdateCount;
		public int miTileID;
		
		/// <summary>
		/// There is no parameterless constructor, so every message needs all six values at
		/// creation.
		/// </summary>
		public MessageInfo(string zText, AudioTypeT eAudio, int iID, int iStartTurn, int iUpdateCount, int iTileID)
		{
			mzText = zText;
			meAudio = eAudio;
			miID = iID;
			miStartTurn = iStartTurn;
			miUpdateCount = iUpdateCount;
			miTileID = iTileID;
		}
	}
}
