/// <summary>
/// Sub-indexes of StatsType.TECHNOLOGY under the names the Steam stats use.
/// </summary>
public enum TECHNOLOGY {
    FINISHED = (int)TechnologyStatType.RESEARCHED
}
