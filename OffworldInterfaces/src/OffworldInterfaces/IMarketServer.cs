namespace OffworldInterfaces
{
    /// <summary>
    /// Server view of the market; only this side moves prices.
    /// </summary>
    public interface IMarketServer : IMarketClient
    {
        void init(IGameServer pGame);
        void doTurn();
        void changeSupply(ResourceType eResource, int iChange);
        void doLaunch(ResourceType eResource, int iQuantity);
    }
}
