/// <summary>
/// Map editor tabs height, type, hills and craters; NUM_TABS is 4.
/// </summary>
public enum MapEditorMode {
    HEIGHT = 0,
    TYPE,
    HILLS,
    CRATERS,
    NUM_TABS
}
