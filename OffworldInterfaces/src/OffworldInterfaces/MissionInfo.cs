using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Info that will be presented by the Mission UI panel.
	/// </summary>
	public class MissionInfo
	{
		public MissionType meMission;
		public int miData;
		
		/// <summary>
		/// The only constructor requires both values.
		/// </summary>
		public MissionInfo(MissionType eMission, int iData)
		{
			meMission = eMission;
			miData = iData;
		}
	}
}
