namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Status of a match in a match report (MatchReporting.SetStatus) and in MatchAttachment_t.
    ///</summary>
    public enum MatchStatus : int
    {
        Unknown = 0,
        InProgress = 1,
        Complete = 2,
        Abandoned = 3,
    }
}
