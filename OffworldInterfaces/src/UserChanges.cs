
/// <summary>
/// The state-change bits of a lobby chat update (the values of Steam's EChatMemberStateChange).
/// </summary>
public enum UserChanges
{
    ENTERED = 1,
    LEFT = 2,
    DISCONNECTED = 4,
    KICKED = 8,
    BANNED = 16
}
