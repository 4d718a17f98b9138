/*
 * Shows the model of one building under construction or damaged, keeping it matched to the
 * construction's tile and asset each frame. UpdateConstructionAsset compares the wanted prefab
 * name and tile with the current ones. On any change it tears down the old model through Destroy
 * before spawning the new one, and an empty prefab name means nothing is shown. Destroy also
 * undoes the terrain and resource hiding applied to the tile, so those flags are set and cleared
 * in pairs.
 */
using OffworldInterfaces;
using UnityEngine;

class ConstructionRenderer : TextHelpers
{
    AppMain APP;
    GameObject temporaryBuildingsContainer;
    ITileClient tile;
    GameObject constructionObject;

    /// <summary>
    /// Empty means no model is shown. Because tile also starts null, the first Update always counts
    /// as a change.
    /// </summary>
    string constructionAssetName = string.Empty;

    public ConstructionRenderer(GameObject temporaryBuildingsContainer)
    {
        APP = AppMain.gApp;
        this.temporaryBuildingsContainer = temporaryBuildingsContainer;
    }

    public void Update(IConstructionClient construction)
    {
        UpdateConstructionAsset(construction);
        UpdateConstructionAnimation(construction);
    }

    /// <summary>
    /// With no tile set, only the object reference is destroyed. Otherwise the tile is also asked
    /// to redraw and its construction hiding flags are cleared.
    /// </summary>
    public void Destroy()
    {
        RenderUtilities.Destroy(ref constructionObject);
        if (tile != null)
        {
            APP.GameRenderer.GetTileRenderer(tile).SetNeedsUpdate(true);
            APP.GameRenderer.GetTileRenderer(tile).SetResourcesHidden(ResourceHiddenBits.CONSTRUCTION, false);
            APP.GameRenderer.TerrainRenderer.HideTileAsset(tile, TerrainHiddenBits.CONSTRUCTION_RENDERER, false);
        }
        tile = null;
        constructionAssetName = string.Empty;
    }

    private void UpdateConstructionAsset(IConstructionClient construction)
    {
        ITileClient currentTile = construction.tileClient();
        BuildingResourceData buildingResourceData = GetConstructionResourceData(construction, currentTile);

        string newConstructionAssetName = buildingResourceData.prefabName;

        if (!constructionAssetName.Equals(newConstructionAssetName) ||
            tile != currentTile)
        {
            // Destroy runs while tile still holds the old tile, so that tile's hiding flags are
            // released before the new one is assigned.
            Destroy();

            tile = currentTile;
            constructionAssetName = newConstructionAssetName;

            if (!string.IsNullOrEmpty(constructionAssetName))
            {
                InfoBuilding info = APP.infos().building(construction.getType());

                constructionObject = APP.RenderManager.SpawnAsset(constructionAssetName, construction.getWorldPosition(), temporaryBuildingsContainer);
                MRenderManager.AddBuildingVisibilityController(constructionObject);
                MRenderManager.AddTeamColorController(constructionObject);

                MRenderManager.SetTeamColor(constructionObject, tile.getOwner());

                APP.GameRenderer.GetTileRenderer(tile).SetNeedsUpdate(true);
                // Terrain is hidden only for buildings that replace it and resources only for
                // level-suffix buildings, while Destroy clears both flags regardless.
                if (info.mbReplacesTerrain)
                {
                    APP.GameRenderer.TerrainRenderer.HideTileAsset(tile, TerrainHiddenBits.CONSTRUCTION_RENDERER, true);
                }

                if (info.mbUsesLevelSuffix)
                {
                    APP.GameRenderer.GetTileRenderer(tile).SetResourcesHidden(ResourceHiddenBits.CONSTRUCTION, true);
                }
            }
        }
    }

    private void UpdateConstructionAnimation(IConstructionClient construction)
    {
        if (constructionObject != null)
        {
            float animRate = GetAnimationRate(construction);
            MAnimationController controller = MAnimationController.GetAnimationController(constructionObject);
            controller.SetAnimationRate(animRate);
        }
    }

    /// <summary>
    /// Returns an empty prefab name, which hides the model, when the tile isn't visible to the
    /// active player, isn't claimed, or the construction is hidden from that player. Damaged
    /// constructions use the destroyed asset instead.
    /// </summary>
    private static BuildingResourceData GetConstructionResourceData(IConstructionClient construction, ITileClient constructionTile)
    {
        AppMain App = AppMain.gApp;
        if (construction.tileClient().getVisibility(App.getActivePlayer()) != VisibilityType.VISIBLE ||
            !construction.tileClient().isClaimed() ||
            construction.isHidden(App.getActivePlayer()))
        {
            return new BuildingResourceData(string.Empty, new Color[0]);
        }

        InfoBuilding info = App.infos().building(construction.getType());
        string resource = construction.isDamaged() ? info.mzDestroyedAsset : info.mzConstructionAsset;
        return TileRenderer.GetBuildingResourceData(info, constructionTile, resource);
    }

    /// <summary>
    /// Animation pauses only for an undamaged construction on a frozen tile; damaged ones keep
    /// animating.
    /// </summary>
    private static float GetAnimationRate(IConstructionClient construction)
    {
        if (!construction.isDamaged() && construction.tileClient().isFrozen())
        {
            return 0f;
        }
        return 1f;
    }
}
