using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about the quarterly report being sent from
	/// sim to UI with all their information for a certain calculated resource.
	/// </summary>
	public class QuarterlyReportLine
	{
		/// <summary>
		/// Repeats the NONE and -1 defaults that the field initializers have already set before
		/// this body runs.
		/// </summary>
		public QuarterlyReportLine()
		{
			mePlayer = PlayerType.NONE;
			meResource = ResourceType.NONE;
			mValue1 = -1;
			mValue2 = -1;
		}

		/// <summary>
		/// Both values come before the resource, unlike the field order. They are ints, so swapping
		/// value1 and value2 compiles.
		/// </summary>
		public QuarterlyReportLine(PlayerType ePlayer, int value1, int value2, ResourceType eResource)
		{
			this.mePlayer = ePlayer;
			this.mValue1 = value1;
			this.mValue2 = value2;
			meResource = eResource;
		}
		
		public PlayerType mePlayer 				= PlayerType.NONE;
		public ResourceType meResource 			= ResourceType.NONE;
		public int mValue1 = -1;
		public int mValue2 = -1;

		public void Serialize(object stream)
		{
			SimplifyIO.Data<PlayerType>(stream, ref mePlayer, "Player");
			SimplifyIO.Data<ResourceType>(stream, ref meResource, "Resource");
			SimplifyIO.Data(stream, ref mValue1, "Value1");
			SimplifyIO.Data(stream, ref mValue2, "Value2");
		}


	}
}
