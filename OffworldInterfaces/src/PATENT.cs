/// <summary>
/// Sub-indexes of StatsType.PATENT under the names the Steam stats use.
/// </summary>
public enum PATENT {
    FINISHED = (int)PatentStatType.ACQUIRED
}
