/// <summary>
/// Receives GUI events: load and reload, left and right clicks, hovers, text submission and
/// cursor-state changes; clicks and hovers carry three integer user-data values.
/// </summary>
public interface IGuiListener {
    void onGuiLoaded();
    void onGuiReloaded();

    void onButtonClick(int userData1, int userData2, int userData3);
    void onButtonRightClick(int userData1, int userData2, int userData3);

    void onHover(int userData1, int userData2, int userData3);
    void onSubmitText(string text);

    void onSubmitTextwithMetaData(int userData1, int userData2, int userData3, string text);

    void setCursorState(string cursorState);
    
}
