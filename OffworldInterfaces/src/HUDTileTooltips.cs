/*
 * Tooltip that follows the tile highlighted in the main game screen. Each frame it compares that
 * tile with the last one. A change of tile, the mouse being over UI, or a tile that is not visible
 * hides every tooltip variant and restarts a real-time reveal timer, with a longer delay for empty
 * tiles. Once the timer expires on the same tile, an empty tile shows the plot tooltip listing
 * terrain, height, wind, owner and ice. While a tooltip is shown it is anchored at the tile's
 * viewport position every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;
using System.Text;

public class HUDTileTooltips : HUDPanel {

    public Text textTitle;
    public Text textDesc;

    public GameObject plotTooltip;
    public GameObject buildingTooltip;
    public GameObject advancedBuildingTooltip;

    IGameClient game;
    IInfos info;

    ITileClient lastUpdateTile;
    TooltipType tooltipType;

    static float otherDelayAmount = 0f;
    /// <summary>
    /// Both delays are seconds of real time added to revealTime.
    /// </summary>
    static float emptyTileDelayAmount = 0.5f; // static so it can be tweaked during run (for prototyping)
    /// <summary>
    /// float.MaxValue means nothing can be revealed until a tile has set a real time.
    /// </summary>
    float revealTime = float.MaxValue;

    enum TooltipType
    {
        NONE,
        PLOT,
        BUILDING,
        ADVANCED_BUILDING
    }

    RectTransform rectT { get { return transform as RectTransform; } }

    protected override void Update()
    {
        base.Update();

        ITileClient tileForTooltip = APP.HUDDirector.GetMainGameScreen().GetHighlightedTile();

        // Over UI or on an invisible tile this branch runs every frame and keeps resetting
        // revealTime, so a tooltip needs unbroken valid hovering; for an empty tile it appears 0.5
        // s after the hover starts.
        if (lastUpdateTile != tileForTooltip ||
            APP.HUDDirector.GetMainGameScreen().IsMouseOnUI() ||
            !ShouldEverShowTooltip(tileForTooltip))
        {
            setTooltipType(TooltipType.NONE);
            lastUpdateTile = tileForTooltip;
            if (tileForTooltip != null)
            {
                revealTime = Time.realtimeSinceStartup;
                if (tileForTooltip.isEmpty())
                    revealTime += emptyTileDelayAmount;
                else revealTime += otherDelayAmount;
            }
        }
        else if(tileForTooltip != null && Time.realtimeSinceStartup >= revealTime)
        {
            if (tileForTooltip.isEmpty())
            {
                setTooltipType(TooltipType.PLOT);
            }
        }

        if (tooltipType != TooltipType.NONE)
		{
			UpdateActiveTooltip();
		}
    }

    protected override void DoFirstUpdate()
    {
        base.DoFirstUpdate();
        game = APP.gameClient();
        info = APP.infos();
    }

    private void UpdateActiveTooltip()
    {
        Vector2 coords = GetDesiredTooltipPosition();
        switch(tooltipType)
            {
                case TooltipType.PLOT:
                UpdatePlotTooltip();
                break;

                case TooltipType.BUILDING:
                UpdateBuildingTooltip();
                break;

                case TooltipType.ADVANCED_BUILDING:
                UpdateAdvancedBuildingTooltip();
                break;
            }

        SetPosition(coords);
    }

    private Vector2 GetDesiredTooltipPosition()
    {
        // The tooltip point is raised 5 units above the tile's world position.
        Vector3 worldPos = lastUpdateTile.getWorldPosition() + new Vector3(0f, 5f, 0f);
        // Viewport coordinates run from 0 to 1, which is the range SetPosition uses for the
        // anchors.
        Vector2 pos = (Vector2)Camera.main.WorldToViewportPoint(worldPos);
        return pos;
    }

    private void UpdatePlotTooltip()
    {
        ITileClient client = lastUpdateTile;

        StringBuilder sb = APP.PoolManager.AcquireScratchStringBuilder();
        sb.AppendLineIxretec(TEXT("TEXT_HUDINFO_TERRAIN_TITLE", info.terrain(client.getTerrain()).meName.ToText()));

        sb.AppendLineIxretec(TEXT("TEXT_HUDINFO_HEIGHT_TITLE", info.height(client.getHeight()).meName.ToText()));

        sb.AppendLineIxretec(TEXT("TEXT_HUDINFO_WIND_TITLE", info.wind(client.getWind()).meName.ToText()));

        IPlayerClient playerClient = null;
        // The owner line is added only when the owning player has an HQ.
        if (client.getOwner() != PlayerType.NONE)
        {
            playerClient = game.playerClient(client.getOwner());
            if (playerClient.getHQ() != HQType.NONE)
            {
                sb.AppendLineIxretec(TEXT("TEXT_HUDINFO_PLAYER_OWNED", playerClient.getNameText().Evaluate(TextManager.CurrentLanguage).ToText()));
            }
        }

        if (client.getIce() != IceType.NONE)
        {
            sb.AppendLineIxretec(TEXT("TEXT_HUDINFO_ICE_TITLE", info.ice(client.getIce()).meName.ToText()));
        }

        textDesc.text = sb.ToString();
    }

    private void UpdateBuildingTooltip()
    {

    }

    private void UpdateAdvancedBuildingTooltip()
    {

    }

    /// <summary>
    /// This method establishes whether we should even consider doing a tooltip, but does not say if we should do them right the frame.
    /// </summary>
    /// <returns>True if we should even consider doing the tooltip</returns>
    private bool ShouldEverShowTooltip(ITileClient tile)
    {
        if (tile == null)
        {
            return false;
        }

        // Only tiles fully VISIBLE to the active player qualify.
        return tile.getVisibility(APP.getActivePlayer()) == VisibilityType.VISIBLE;
    }

    private void SetPosition(Vector2 coords)
    {
        // Both anchors are set to the viewport point and the offset is zeroed, which pins the
        // panel's pivot at that fraction of its parent's rect.
        rectT.anchorMax = coords;
        rectT.anchorMin = coords;
        rectT.anchoredPosition = Vector3.zero;
    }

    private void setTooltipType(TooltipType tooltipType)
    {
        this.tooltipType = tooltipType;
        // At most one of the three tooltip objects is active at a time, and none when the type is
        // NONE.
        plotTooltip.SetActive(tooltipType == TooltipType.PLOT);
        buildingTooltip.SetActive(tooltipType == TooltipType.BUILDING);
        advancedBuildingTooltip.SetActive(tooltipType == TooltipType.ADVANCED_BUILDING);
    }
}
