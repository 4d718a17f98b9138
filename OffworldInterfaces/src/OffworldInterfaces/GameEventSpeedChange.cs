using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that describes a change has occur to the game speed or time
	/// being sent from the sim to the UI.
	/// </summary>
	public class GameEventSpeedChange
	{
		public GameSpeedType prevSpeed;
		public GameSpeedType newSpeed;

		public GameEventSpeedChange() { }

		/// <summary>
		/// The parameters share the field names, so the this. qualifiers are required. Both values
		/// are GameSpeedType, so swapping them compiles.
		/// </summary>
		public GameEventSpeedChange(GameSpeedType prevSpeed, GameSpeedType newSpeed)
		{
			this.prevSpeed = prevSpeed;
			this.newSpeed = newSpeed;
		}

		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data <GameSpeedType>(stream, ref prevSpeed, "PrevSpeed");
			SimplifyIO.Data <GameSpeedType>(stream, ref newSpeed, "NewSpeed");
		}
	}
}
