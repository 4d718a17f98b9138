using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OffworldInterfaces;

/// <summary>
/// Listens for game events to spawn renderers for new units, then each frame syncs, re-paths or
/// destroys them; renderers are keyed by unit ID.
/// </summary>
public class UnitManager : GameEventAdapter
{
    /// <summary>
    /// Shifts a mining unit's ground target along -Z so it stops beside the mined spot rather than
    /// on its centre.
    /// </summary>
    readonly Vector3 MINING_UNIT_OFFSET = Vector3.back * 2.165f;

    /// <summary>
    /// One renderer per unit ID; an entry exists only while the unit is revealed to the active
    /// player and still present in the game.
    /// </summary>
    Dictionary<int, UnitRenderer> mUnitRenderers = new Dictionary<int, UnitRenderer>();

    AppMain APP;
    IGameClient mGame;
    GameObject mUnitContainer;

    PathingNoise unitNoise;

    // cached transform data to be used when a building is used to construct something when we want to disregard the spawn node on the construction building
    Dictionary<string, TransformInfo> constructionLandingTransforms = new Dictionary<string, TransformInfo>();

    /// <summary>
    /// Registers itself as a game event listener, so new-unit events arrive only after this
    /// constructor has run.
    /// </summary>
    public UnitManager(GameObject unitContainer)
    {
        // set up
        APP = AppMain.gApp;

        mGame = APP.gameClient();

        mUnitContainer = unitContainer;

        mGame.gameEventsClient().addGameEventListener(this);
    }

    #region Public Functions

    /// <summary>
    /// Null until the first Update reads it from the rendering properties.
    /// </summary>
    public PathingNoise UnitNoise {
        get { return unitNoise; }
    }

    public UnitRenderer GetUnitRenderer(int unitID)
    {
        if (mUnitRenderers.ContainsKey(unitID))
        {
            return mUnitRenderers[unitID];
        }

        return null;
    }
    #endregion

    #region Event Functions

    /// <summary>
    /// Units the client cannot resolve are ignored and get no renderer.
    /// </summary>
    public override void onNewUnitEvent(GameEventNewUnit newUnitEvent)
    {
        IUnitClient iBase = mGame.unitClient(newUnitEvent.mUnitID);

        if (iBase != null)
        {
            // get the tile
            ITileClient tile = mGame.tileClient(newUnitEvent.mTileID);

            // Create the unit at the game world position of the unit.
            CreateUnit(iBase, tile);
        }
    }
    #endregion

    public void Update()
    {
        // Fetched lazily because the rendering properties may not exist yet when the manager is
        // constructed.
        if (unitNoise == null)
        {
            unitNoise = APP.GameRenderer.RenderingProperties.unitPathingNoise;
        }
        UpdateUnits();
    }

    #region Private Functions

    /// <summary>
    /// First pass handles units that still exist; second pass handles renderers whose unit has
    /// disappeared.
    /// </summary>
    void UpdateUnits()
    {
        // Check all game units for destruction
        foreach (KeyValuePair<int, IUnitClient> pair in (IDictionary<int, IUnitClient>)mGame.getUnitDictionary())
        {
            IUnitClient iBase = pair.Value;

            // Units with no renderer are skipped here; renderers are only created by the new-unit
            // event.
            if (mUnitRenderers.ContainsKey(iBase.getID()))
            {
                int idx = iBase.getID();
                if (iBase.isRevealed(APP.getActivePlayer()))
                {
                    // Add a new stockpile if new cargo was added
                    if (iBase.hasCargoAny() && !APP.GameRenderer.StockpileManager.UnitStockpiles.ContainsKey(iBase.getID()))
                    {
                        APP.GameRenderer.StockpileManager.AddStockpile(iBase as IUnitClient, mUnitRenderers[idx].Asset, APP.infos());
                    }

                    // if the pathing data is out of date, rebuild it
                    if (!iBase.getMissionInfo().meMission.Equals(mUnitRenderers[idx].Mission))
                    {
                        ResetRendererData(iBase, false);
                    }
                    mUnitRenderers[idx].UpdateUnit(iBase.shouldRender(APP.getActiveTeam()));
                }
                else
                {
                    // world audio clean up
                    APP.AudioManager.RemoveWorld(mUnitRenderers[pair.Key].Asset);
                    Object.Destroy(mUnitRenderers[idx].Asset);
                    mUnitRenderers.Remove(pair.Key);
                }
            }
        }

        // Check all unit renderers for destruction
        foreach (KeyValuePair<int, UnitRenderer> pair in mUnitRenderers)
        {
            // Removing from the dictionary while enumerating it would throw, so the loop breaks
            // straight after one removal; remaining stale renderers go on later frames.
            if (mGame.unitClient(pair.Key) == null)
            {
                // world audio clean up
                APP.AudioManager.RemoveWorld(mUnitRenderers[pair.Key].Asset);
                Object.Destroy(mUnitRenderers[pair.Key].Asset);
                mUnitRenderers.Remove(pair.Key);
                break; // just remove one per frame
            }
        }
    }

    /// <summary>
    /// Creates the unit.
    /// </summary>
    /// <param name="iBase">Game Unit, for initializing its corresponding renderer.</param>
    /// <param name="spawnTile">Tile the unit spawned on.</param>
    void CreateUnit(IUnitClient iBase, ITileClient spawnTile)
    {
        // First we get the prefab path/name
        InfoUnit unitInfo = APP.infos().unit(iBase.getType());
        string unitAsset = unitInfo.mzAsset;
        // if the unit is carrying a building to construct something then we want to use the transporting building asset
        if (iBase.getConstructionType() != BuildingType.NONE)
        {
            unitAsset = APP.infos().building(iBase.getConstructionType()).mzTransportAsset;
        }
        GameObject asset = AppMain.gApp.RenderManager.SpawnAsset(unitAsset, Vector3.zero, null);

        MRenderManager.AddTeamColorController(asset);
        // Hide Enemy Colors for Assets that don't have animations built
        PlayerType textureOwner = unitInfo.mbHideTeamColor && iBase.getTeam() != APP.getActiveTeam() ? PlayerType.NONE : iBase.getOwner();
        MRenderManager.SetTeamColor(asset, BorderRenderer.GetTileColor(textureOwner));

        // Create a parent for the unit, and place in the world in the best-ground position
        GameObject unitParent = new GameObject();
        unitParent.transform.position = iBase.getWorldPosition();
        unitParent.name = asset.name.Replace("(Clone)", string.Empty);

        asset.transform.position = unitParent.transform.position;
        asset.transform.parent = unitParent.transform;

        unitParent.transform.parent = mUnitContainer.transform;

        // Create the audio for the unit and add it to the world
        APP.HUDListener.GetHUDAudio().AddWorld(unitParent, unitInfo.meWorldAudio);

        //Create a stockpile for the unit if it has one
        if (iBase.hasCargoAny())
            APP.GameRenderer.StockpileManager.AddStockpile(iBase, asset, APP.infos());

        // Registered before ResetRendererData, which returns early when no renderer exists for the
        // ID.
        mUnitRenderers[iBase.getID()] = new UnitRenderer(iBase, unitParent);

        ResetRendererData(iBase, true);
    }

    /// <summary>
    /// Builds the path from the unit's position to its target tile. firstTime uses the computed
    /// start rotation; otherwise the current rotation is kept so the unit does not snap.
    /// </summary>
    void ResetRendererData(IUnitClient iBase, bool firstTime)
    {
        if (!mUnitRenderers.ContainsKey(iBase.getID()))
            return;

        bool toHQ = false;
        Vector3 startPos = iBase.getWorldPosition();
        Vector3 endPos = iBase.tileTargetBase().getWorldPosition();
        // Raised 2 units as a default when no target node is found.
        endPos.y += 2f;

        // determine the source transforms
        ITileClient sourceTileClient = TileClient.TileClientFromWorldPosition(startPos, mGame);
        Quaternion startRot = Quaternion.identity;
        Quaternion travelRot = Quaternion.identity;
        Vector3 startEndDif = startPos - endPos;
        // Guards against normalising a zero vector when start and end coincide; the rotation then
        // falls back to identity.
        Vector3 travelDifDir = startEndDif.sqrMagnitude < MathUtilities.cEPSILON ? Vector3.zero : Vector3.Normalize(startEndDif);
        Quaternion travelTargetRot = travelDifDir.sqrMagnitude < MathUtilities.cEPSILON ? Quaternion.identity : Quaternion.LookRotation(travelDifDir);

        float tileStartNodeHeight = 0f;
        float tileEndNodeHeight = 0f;

        // first we get the transform for the unit location
        if (sourceTileClient.isHQ())
        {
            toHQ = true;
            int hqID = sourceTileClient.getHQID();
            Transform hqExportTrans = RenderUtilities.FindChild(APP.GameRenderer.HQDictionary[hqID].transform, APP.infos().Globals.ATTACH_NODE_HQ_EXPORT);
            if (hqExportTrans != null)
            {
                float height = startPos.y - hqExportTrans.position.y;
                tileStartNodeHeight = (height > 0) ? height : 0;
                startPos = hqExportTrans.position;
                startRot = hqExportTrans.rotation;
            }
        }

        TransformInfo targetTransformInfo = GetUnitTarget(iBase);
        // A target node, when found, replaces the end point and final facing, and the drop to it,
        // clamped at 0, becomes the end height.
        if (targetTransformInfo != null)
        {
            float height = endPos.y - targetTransformInfo.position.y;
            tileEndNodeHeight = (height > 0) ? height : 0;
            endPos = targetTransformInfo.position;
            travelRot = targetTransformInfo.rotation;
        }
        // if there is not a transform for the target then we do not want to flip the unit, it will stay facing the direction it was
        else
        {
            ITileClient endTileClient = TileClient.TileClientFromWorldPosition(endPos, mGame);
            if (endTileClient != null)
            {
                endPos.y = endTileClient.getWorldPosition().y;
            }
            if (iBase.getMissionInfo().meMission == MissionType.MINE)
            {
                endPos += MINING_UNIT_OFFSET;
            }
        }

        // We don't want to do this operation for construction units
        if (iBase.getConstructionType() == BuildingType.NONE)
        {
            //determine different between rotations
            float difBetweenEstart_TDir = Quaternion.Angle(startRot, travelTargetRot);
            if (difBetweenEstart_TDir > 90.0f)
            {
                startRot *= new Quaternion(0.0f, 1.0f, 0.0f, 0.0f);
            }
            float difBetween_TDir_EEnd = Quaternion.Angle(travelTargetRot, travelRot);
            if (difBetween_TDir_EEnd > 90.0f)
            {
                travelRot *= new Quaternion(0.0f, 1.0f, 0.0f, 0.0f);
            }
        }
        else
        {
            // Construction transport models are rotated -90 degrees about Y instead of flipped.
            startRot = Quaternion.Euler(0f, -90f, 0f) * startRot;
            travelTargetRot = Quaternion.Euler(0f, -90f, 0f) * travelTargetRot;
        }

        // create the spline the unit will follow
        Spline pathSpline = null;
        // Only non-ground units get a spline; ground units keep a null spline and move tile by
        // tile in UnitRenderer.
        if (!APP.infos().unit(iBase.getType()).mbGroundUnit)
        {
            // Units leaving an HQ use a lower arc, 8 instead of 10.
            float maxArc = toHQ ? 8f : 10f;
            pathSpline = PathRenderUtils.CreatePathSpline(startPos, endPos, maxArc, tileStartNodeHeight, tileEndNodeHeight, APP.infos().unit(iBase.getType()).mbGroundUnit);
        }

        bool shouldRender = iBase.shouldRender(APP.getActiveTeam());

        // get the time the unit will travel
        float travelTime = mGame.getTravelTimeForUnit(iBase.getType(), mGame.playerClient(iBase.getOwner()).getHQ(), iBase.tileClient(), iBase.tileTargetBase());
        // Saved as the reference speed; UnitRenderer scales elapsed time by current speed /
        // startSpeed.
        float startSpeed = mGame.getUnitMovement(iBase.getType(), iBase.ownerClient().getHQ(), iBase.tileClient(), iBase.tileTargetBase());

        // Get pos/rot, and then smoothed position
        UnitPathingData pathingData;
        pathingData = new UnitPathingData();
        pathingData.startSpeed = startSpeed;
        pathingData.travelDuration = travelTime;
        pathingData.target = endPos;
        pathingData.startRotation = (firstTime) ? startRot : mUnitRenderers[iBase.getID()].Asset.transform.rotation;
        pathingData.endRotation = travelRot;
        pathingData.travelRotation = travelTargetRot;
        pathingData.pathSpline = pathSpline;

        // The last argument is true when the unit did not start at an HQ.
        mUnitRenderers[iBase.getID()].ResetData(pathingData, iBase.getMissionInfo().meMission, shouldRender, !toHQ);
    }

    /// <summary>
    /// For a given unit, determine what it's target should be based on it's mission. Targets are pre-defined positions on a building or HQ in Unity
    /// for the unit(s) job, and run on a per-asset basis
    /// </summary>
    /// <returns>The target.</returns>
    /// <param name="unitClient">Unit client.</param>
    TransformInfo GetUnitTarget(IUnitClient unitClient)
    {
        InfoUnit unitInfo = APP.infos().unit(unitClient.getType());
        //If no movement, don't ever do any transforms
        if (unitInfo.miMovement == 0) return null;

        int targetObjectID = -1;
        int iUnitId = unitClient.getID();
        TransformInfo tInfo = null;

        AssetType targetObjectType = AssetType.UNDEFINED;

        ITileClient targetTile = unitClient.tileTargetBase();
        // if the unit is a construction unit and we are going to a tile to construct something we want to use a special transform for landing
        //  that node is set on the asset for the Construct unit, because it spawns far away from where the actual building will spawn
        if (unitClient.getConstructionType() != BuildingType.NONE &&
            (unitClient.getMissionInfo().meMission == MissionType.CONSTRUCT || unitClient.getMissionInfo().meMission == MissionType.CLAIM_CONSTRUCT))
        {
            // use preloaded data instead of getting the transform from models
            InfoBuilding infoBuilding = APP.infos().building(unitClient.getConstructionType());
            BuildingResourceData resourceData = TileRenderer.GetBuildingResourceData(infoBuilding, targetTile, infoBuilding.mzConstructionAsset);
            string prefabName = resourceData.prefabName;

            if (!constructionLandingTransforms.ContainsKey(prefabName))
            {
                Vector3 targetOffset = Vector3.zero;
                Quaternion targetRot = Quaternion.identity;
                GameObject tileGO = APP.RenderManager.GetPrefab(prefabName);
                Transform targetTransform = RenderUtilities.FindChild(tileGO, APP.infos().Globals.ATTACH_NODE_UNIT_LANDING);
                // Without a landing node the offset is zero, which lands the unit on the tile's
                // position, and that result is still cached.
                if (targetTransform != null)
                {
                    targetOffset = targetTransform.position;
                    targetRot = targetTransform.rotation;
                }

                constructionLandingTransforms[prefabName] = new TransformInfo(targetOffset, targetRot);
            }

            TransformInfo constructionInfo = constructionLandingTransforms[prefabName];
            tInfo = new TransformInfo(
                            targetTile.getWorldPosition() + constructionInfo.position, 
                            constructionInfo.rotation
                        );
        }
        else if (targetTile.isBuilding())
        {
            targetObjectID = targetTile.getBuildingID();

            targetObjectType = AssetType.BUILDING;
        }
        else if (targetTile.isHQ())
        {
            targetObjectID = targetTile.getHQID();

            targetObjectType = AssetType.HQ;
        }

        // nothing special, just get the node to see where to travel to
        if (targetObjectType == AssetType.BUILDING)
        {
            // stockpiles need to show up in the local space of the building even though they are on a terrain Node
            IBuildingClient targetBuilding = mGame.buildingClient(targetObjectID);

            // Building targets only get a node when the unit carries a stockpile with a resource;
            // then the stockpile offset for that building type and resource is used.
            if (APP.GameRenderer.StockpileManager.GetUnitStockpile(iUnitId) != null && targetBuilding != null)
            {
                BuildingType tBuildingType = targetBuilding.getType();
                ResourceStockpile tStockpile;
                ResourceType unitCargo = ResourceType.NONE;

                tStockpile = APP.GameRenderer.StockpileManager.GetUnitStockpile(iUnitId);
                unitCargo = tStockpile.Resource;

                if (unitCargo != ResourceType.NONE)
                {
                    TransformInfo tilePosInfo = APP.GameRenderer.StockpileManager.GetStockpileOffset(tBuildingType, unitCargo);
                    if (tilePosInfo != null)
                    {
                        tInfo = new TransformInfo(
                                                targetBuilding.getWorldPosition() + tilePosInfo.position,
                                                tilePosInfo.rotation
                                            );
                    }
                }
            }
        }
        else if (targetObjectType == AssetType.HQ && APP.GameRenderer.HQDictionary.ContainsKey(targetObjectID))
        {
            Transform nodeTransform = RenderUtilities.FindChild(APP.GameRenderer.HQDictionary[targetObjectID].transform, APP.infos().Globals.ATTACH_NODE_HQ_IMPORT);
            if (nodeTransform != null)
            {
                tInfo = new TransformInfo(nodeTransform.position, nodeTransform.rotation);
            }
        }

        return tInfo;
    }

    #endregion
}
