/// <summary>
/// Sub-indexes of StatsType.BLACK_MARKET under the names the Steam stats use.
/// </summary>
public enum SABOTAGE {
    FINISHED = (int)BlackMarketStatType.PURCHASED
}
