/// <summary>
/// Command-run modes: wait for exit, capture output, or return without waiting.
/// </summary>
public enum RunCommandMode {
    WAIT_FOR_EXIT,
    CAPTURE_OUTPUT,
    DO_NOT_WAIT
}
