/*
 * Gives client code the current selection, highlighted tile and game phase, plus HUD audio,
 * cursors and main camera; control- and alt-click building handlers return a bool.
 */
using OffworldInterfaces;


public interface ISelectionDirector {
    bool IsMouseOnUI();
    IHQClient GetSelectedHQ();
    IBuildingClient GetSelectedBuilding();
    IConstructionClient GetSelectedConstruction();
    ITileClient GetSelectedTile();
    void SetSelectedTile(ITileClient tile);
    void SetHighlightedTile(ITileClient tile);
    void ClearSelection();
    GamePhaseType GetGamePhase();

    HUDAudio GetHUDAudio();
    CursorCollection GetCursorCollection();
    MMainCamera GetMainCamera();
    bool HandleControlClickBuilding(IBuildingClient building);
    bool HandleAltClickBuilding(IBuildingClient building);
}
