/// <summary>
/// Sub-indexes of StatsType.BUILDING under the names the Steam stats use.
/// </summary>
public enum BUILDING {
    BUILT = (int)BuildingStatType.CONSTRUCTED
}
