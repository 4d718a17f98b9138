namespace OffworldInterfaces
{
    /// <summary>
    /// Read-only view of the resource market.
    /// </summary>
    public interface IMarketClient
    {
        int getPrice(ResourceType eResource);
        int getWholePrice(ResourceType eResource);
        int getWholeOffworldPrice(ResourceType eResource);
        int calculateBuyCost(ResourceType eResource, int iQuantity);
        /// <summary>
        /// The sale stops once the whole price falls below iMinPrice (0 for a plain sale).
        /// </summary>
        int calculateSellRevenue(ResourceType eResource, int iQuantity, int iMinPrice);
    }
}
