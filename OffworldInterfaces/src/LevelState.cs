/// <summary>
/// Level states unopened, opened and closed; NUM_TYPES counts them.
/// </summary>
public enum LevelState {
    UNOPENED, OPENED, CLOSED,
    NUM_TYPES
}
