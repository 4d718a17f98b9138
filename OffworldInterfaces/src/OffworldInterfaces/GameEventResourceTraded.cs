using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains information about resources being traded to the BM
	/// being sent from the sim to the UI in a safe way.
	/// </summary>
	public class GameEventResourceTraded
	{
		
		public PlayerType mePlayer;
		public ResourceType meResource;
		public int miAmount;
		public int miMoneyValue;
		public bool mbFailure;
		public bool mbManual;
		
		public GameEventResourceTraded() { }
		
		/// <summary>
		/// Two adjacent bool parameters, failure then manual, plus two adjacent ints, amount then
		/// money value. Swapping either pair compiles silently.
		/// </summary>
		public GameEventResourceTraded(PlayerType ePlayer, ResourceType eResource, int iAmount, int iMoneyValue, bool bFailure, bool bManual)
		{
			mePlayer = ePlayer;
			meResource = eResource;
			miAmount = iAmount;
			miMoneyValue = iMoneyValue;
			mbFailure = bFailure;
			mbManual = bManual;
		}
		
		public void Serialize(object stream) //UNLESS YOU CHANGE RUNTIME LIBRARIES, DO NOT ADD "SimplifyIO.Stream" here.  Change this so the SimplifyIO call can handle all types
		{
			SimplifyIO.Data <PlayerType>(stream, ref mePlayer, "PlayerType");
			SimplifyIO.Data <ResourceType>(stream, ref meResource, "ResourceType");
			SimplifyIO.Data(stream, ref miAmount, "Amount");
			SimplifyIO.Data(stream, ref miMoneyValue, "MoneyValue");
			SimplifyIO.Data(stream, ref mbFailure, "Failure");
			// This label keeps the b prefix, "bManual", unlike "Failure". Keep it exactly as
			// written.
			SimplifyIO.Data(stream, ref mbManual, "bManual");
		}
	}
}
