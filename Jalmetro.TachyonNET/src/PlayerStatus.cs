namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Status of one player in a match report (MatchReporting.SetPlayerStatus) and in
    ///MatchPlayerAttachment_t.
    ///</summary>
    public enum PlayerStatus : int
    {
        Unknown = 0,
        Playing = 1,
        Complete = 2,
        Disconnected = 3,
    }
}
