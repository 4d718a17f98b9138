/// <summary>
/// Callback contract notified when a game begins and when it ends.
/// </summary>
public interface AppEventListener {
    void OnGameBegin();
    void OnGameEnd();
}
