
/// <summary>
/// A lobby shown in the lobby browser, with the ping state kept for it (times in seconds of
/// Time.unscaledTime).
/// </summary>
public class MFindLobbyEntry : MLobbyEntry
{
    public bool initialPing = true;
    public bool firstPing = true;
    public bool pingReceived;
    public float pingSentTime;
    public float averagePingTime;

    public MFindLobbyEntry(MLobbyEntry source)
    {
        CopyValues(source);
    }
}
