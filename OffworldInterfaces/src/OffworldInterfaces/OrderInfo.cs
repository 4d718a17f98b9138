using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Info that will be presented by the Order UI panel.
	/// </summary>
	public class OrderInfo
	{
		public OrderType meType;
		public int miIndex;
		public int miTime;
		public int miData;
		public int miBuildingID;
		public bool mbRepeat;
		public bool mbReal; // for "Under construction" commands

		/// <summary>
		/// There is no parameterless constructor and no Serialize method, unlike the event classes.
		/// Two bools, repeat then real, sit adjacent here.
		/// </summary>
		public OrderInfo(OrderType eType, int iIndex, int iTime, int iData, int iBuildingID, bool bRepeat, bool bReal)
		{
			meType = eType;
			miIndex = iIndex;
			miTime = iTime;
			miData = iData;
			miBuildingID = iBuildingID;
			mbRepeat = bRepeat;
			mbReal = bReal;
		}
	}
}
