using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about a colony stock being bought
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventColonyStockBought
	{
		
		public PlayerType mePlayer;
		public ModuleType meModule;

		public GameEventColonyStockBought() { }
		
		/// <summary>
		/// Player first, then module. The two parameters have different enum types, so swapped
		/// arguments fail to compile.
		/// </summary>
		public GameEventColonyStockBought(PlayerType ePlayer, ModuleType eModule)
		{
			mePlayer = ePlayer;
			meModule = eModule;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data <PlayerType>(stream, ref mePlayer, "Player");
			SimplifyIO.Data <ModuleType>(stream, ref meModule, "Module");
		}
	}
}
