/// <summary>
/// Win screen buttons; CONTINUE is the only one, at 0.
/// </summary>
public enum WinScreenButtonTypes {
    CONTINUE = 0
}
