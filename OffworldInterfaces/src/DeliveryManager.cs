/*
 * Animates resource deliveries between each player's territory and the start module. The
 * constructor spawns the ship and track assets only to read their mesh sizes, then destroys them.
 * Update lazily creates one DeliveryData per player and rebuilds every HQ player's track when any
 * tile owner changes. It turns traded amounts into ColonyDelivery objects once a batch's wait time
 * runs out, then advances and removes deliveries. Tracks start from the border outline held by the
 * border renderer, so a player without one starts from the origin.
 */
using System.Collections.Generic;
using UnityEngine;
using OffworldInterfaces;

public class DeliveryManager 
{
    /// <summary>
    /// Passed to each delivery and used to turn the drop-off distance into a time.
    /// </summary>
    private const float deliverySpeed = 5f;
    private AppMain APP;
    private IGameClient mGame;

    /// <summary>
    /// Stays -1 unless the track prefab has a SplineMesh with a source mesh; then it is twice that
    /// mesh's z size.
    /// </summary>
    private float deliveryTrackHeight = -1f;
    private List<ColonyDelivery> mDeliveries = new List<ColonyDelivery>();
    private List<DeliveryData> playerDeliveryData;
    private GameObject mDeliveryContainer;
    private PlayerType[] tileOwners;

    public float DeliveryTrackHeight
    {
        get { return deliveryTrackHeight; }
    }

    public DeliveryManager(GameObject deliveryContainer)
    {
        APP = AppMain.gApp;
        mGame = APP.gameClient();
        mDeliveryContainer = deliveryContainer;
        SetDeliveryShipData();

        GameObject trackObject = AppMain.gApp.RenderManager.SpawnAsset(AppMain.gApp.infos().Globals.ASSET_PATH_TRACK, Vector3.zero, null);
        SplineMesh splineMesh = trackObject.GetComponent<SplineMesh>();
        if (splineMesh != null)
        {
            Mesh mesh = splineMesh.sourceMesh;
            if (mesh != null)
            {
                deliveryTrackHeight = mesh.bounds.size.z * 2f;
            }
        }

        Object.Destroy(trackObject);
    }

    /// <summary>
    /// Stores the ship mesh's bounds as shared ship dimensions; nothing is set if the prefab has no
    /// mesh.
    /// </summary>
    private void SetDeliveryShipData()
    {
        GameObject shipObject = AppMain.gApp.RenderManager.SpawnAsset(AppMain.gApp.infos().Globals.ASSET_PATH_DELIVERY_SHIP, Vector3.zero, mDeliveryContainer);
        MeshFilter shipMeshFilter = shipObject.GetComponent<MeshFilter>();

        if (shipMeshFilter != null)
        {
            Mesh shipMesh = shipMeshFilter.sharedMesh;
            if (shipMesh != null)
            {
                DeliveryShipData.SetData(shipMesh.bounds.size); 
            }
        }

        Object.Destroy(shipObject);
    }

    /// <summary>
    /// Only adds to the player's pending total; ships are spawned later by Update, once the batch's
    /// wait time has run out.
    /// </summary>
    public void CreateDelivery(PlayerType owner, ResourceType resource, int amount)
    {
        playerDeliveryData[(int)owner].AdjustResourcesTraded(resource, amount);
    }

    public DeliveryData GetPlayerDeliveryData(PlayerType player)
    {
        return playerDeliveryData[(int)player];
    }

    /// <summary>
    /// Pushes a drop-off time past every existing delivery whose window it falls into. The window
    /// half-width is 1.6 container widths divided by the speed. With a container width of 5 that is
    /// 1.6, so for a delivery dropping at 10, a requested 9 becomes 11.6, while a requested 7 stays
    /// 7.
    /// </summary>
    public float GetDeliveryDropoff(float time, PlayerType owner, bool fromColony)
    {
        float newTime = time;
        DeliveryData data = playerDeliveryData[(int)owner];
        if (data != null)
        {
            float dropOffRange = ShippingContainerData.size.x * 1.6f / deliverySpeed;
            foreach (ColonyDelivery CD in data.GetDeliveries(fromColony))
            {
                float dropTime = CD.DropOffTime; 
                if (newTime >= (dropTime - dropOffRange))
                    newTime = Mathf.Max(newTime, dropTime + dropOffRange);
            }
		}

        return newTime;
    }

    /// <summary>
    /// Returns the border node nearest to endPosition in the horizontal plane, or the origin when
    /// the player has no HQ border.
    /// </summary>
    private Vector3 GetHQStartPoint(Vector3 endPosition, PlayerType player)
    {
        Spline spline = APP.GameRenderer.BorderRenderer.GetPlayerBorder(player);

        if (spline == null)
            return Vector3.zero;

        int splinePointCount = spline.GetNodeCount();
        Vector3 startPoint = Vector3.zero;
        float closestPointDistance = -1;

        for (int i = 0; i < splinePointCount; ++i)
        {
            Vector3 splinePoint = spline.GetNodePosition(i);

            float distance = Utils.getDistance2D(endPosition, splinePoint);

            if (closestPointDistance < 0 || distance < closestPointDistance)
            {
                closestPointDistance = distance;
                startPoint = splinePoint;
            }
        }

        return startPoint;
    }

    /// <summary>
    /// Builds a path from the HQ border toward the start module in steps of 8.66 units. A step onto
    /// an unowned tile or one of the player's own tiles is kept at that tile's height. Otherwise
    /// the code tries neighbors of the current point, alternating clockwise and counterclockwise
    /// from the target direction up to 3 steps away. It skips off-map and already-used tiles and
    /// takes the first acceptable one. Example: starting 20 units away, two steps leave 2.68, so
    /// the path is start, two step points, target.
    /// </summary>
    private Spline CreateDeliverySpline(PlayerType pType)
    {
        List<Vector3> points = new List<Vector3>();
        List<int> touchedTiles = new List<int>();

        Vector3 targetPoint = mGame.startModuleTileClient().getWorldPosition();
        Vector3 hqPoint = GetHQStartPoint(targetPoint, pType);
        int startID = TileClient.IDFromWorldPosition(hqPoint, mGame);
        touchedTiles.Add(startID);
        points.Add(hqPoint);
        Vector3 newPoint = hqPoint;
        while (Utils.getDistance2D(newPoint, targetPoint) > 8.66f)
        {
            Vector3 dir = Vector3.Normalize(targetPoint - newPoint);
            newPoint = newPoint + dir * 8.66f;

            int pointIndex = TileClient.IDFromWorldPosition(newPoint, AppMain.gApp.gameClient());
            
            ITileClient tile = AppMain.gApp.gameClient().tileClient(pointIndex);
            if (tile.getOwner() == PlayerType.NONE || tile.getOwner() == pType)
            {
                newPoint.y = tile.getWorldPosition().y;
                points.Add(newPoint);
                continue;
            }
            DirectionType startDir = TileClient.GetClosestDirectionType(targetPoint - newPoint);
            DirectionType neighborDir = startDir;
            for (int i = 0; i < 4; ++i)
            {
                neighborDir = Utils.wrapDirection(startDir, i);
                Vector3 neighborPoint = newPoint + TileClient.getAdjacentTileOffset(neighborDir);
                int neigborIndex = TileClient.IDFromWorldPosition(neighborPoint, AppMain.gApp.gameClient());
                if (neigborIndex < 0) continue;
                ITileClient neighborTileClient = AppMain.gApp.gameClient().tileClient(neigborIndex);
                if (touchedTiles.Contains(neighborTileClient.getID())) continue;
                if (neighborTileClient.getOwner() == PlayerType.NONE || neighborTileClient.getOwner() == pType)
                {
                    neighborPoint.y = neighborTileClient.getWorldPosition().y;
                    touchedTiles.Add(neighborTileClient.getID());
                    newPoint = neighborPoint;
                    points.Add(newPoint);
                    break;
                }

                neighborDir = Utils.wrapDirection(startDir, -i);
                neighborPoint = newPoint + TileClient.getAdjacentTileOffset(neighborDir);
                neigborIndex = TileClient.IDFromWorldPosition(neighborPoint, AppMain.gApp.gameClient());
                if (neigborIndex < 0) continue;
                neighborTileClient = AppMain.gApp.gameClient().tileClient(neigborIndex);
                if (touchedTiles.Contains(neighborTileClient.getID())) continue;
                if (neighborTileClient.getOwner() == PlayerType.NONE || neighborTileClient.getOwner() == pType)
                {
                    neighborPoint.y = neighborTileClient.getWorldPosition().y;
                    touchedTiles.Add(neighborTileClient.getID());
                    newPoint = neighborPoint;
                    points.Add(newPoint);
                    break;
                }
            }
        }

        points.Add(targetPoint);
        Spline newSpline = new Spline();
        newSpline.AutomaticTangentScale = 1.0f;
        newSpline.AutomaticTangents = true;
        // Each node's tangent points at the next node; the target node closes the spline with a
        // zero tangent.
        for (int i = 0; i < points.Count - 1; ++i)
        {
            Vector3 nodeTangent = points[i + 1] - points[i];
            newSpline.AddNode(points[i], nodeTangent);
        }
        newSpline.AddNode(targetPoint, Vector3.zero);
        return newSpline;
    }

    public void Update() 
    {
        bool isDirty = false;
        int numTiles = mGame.mapClient().numTiles();

        if (playerDeliveryData == null)
        {
            playerDeliveryData = new List<DeliveryData>();
            for (int i = 0; i < (int)mGame.getNumPlayers(); ++i)
                playerDeliveryData.Add(new DeliveryData());
        }

        if (numTiles > 0)
        {
            if (tileOwners == null)
            {
                tileOwners = new PlayerType[numTiles];
                isDirty = true;
            }

            for (int i = 0; i < numTiles; ++i)
            {
                ITileClient tile = mGame.tileClient(i);

                isDirty |= (tile.getOwner() != tileOwners[i]);

                tileOwners[i] = tile.getOwner();
            }
        }
        // Tracks depend on ownership, so they are rebuilt only when some tile changes owner.
        if (isDirty)
        {
            UpdatePlayerTracks();
        }

        List<ColonyDelivery> deliveriesToRemove = new List<ColonyDelivery>();

        for (PlayerType player = PlayerType.PLAYER_1; player < mGame.getNumPlayers(); player++)
        {
            if (playerDeliveryData[(int)player] != null)
            {
                DeliveryData data = playerDeliveryData[(int)player];
                // Each player has two batches, chosen by this flag: true for the colony batch,
                // false for the HQ batch.
                bool fromColony = true;
                bool hq = false;

                // The countdown runs only while something is pending.
                if (data.GetResourcesTraded(fromColony).Count > 0)
                    data.AdjustWaitTime(Time.deltaTime, fromColony);

                if (data.GetWaitTime(fromColony) <= 0)
                {
                    foreach (KeyValuePair<ResourceType, int> entry in data.GetResourcesTraded(fromColony))
                    {
                        // One delivery per full 100 units plus one: 250 gives 3, 99 gives 1, and 0
                        // gives 1.
                        int numDeliveries = (int)entry.Value / 100 + 1;
                        for (int i = 0; i < numDeliveries; ++i)
                        {
                            ColonyDelivery delivery = new ColonyDelivery(mDeliveryContainer, player, entry.Key, deliverySpeed, fromColony);
                            mDeliveries.Add(delivery);
                            data.AddDelivery(delivery, fromColony);
                        }
                    }
                    data.ResetColonyData(fromColony);
                }
                
                if (data.GetResourcesTraded(hq).Count > 0)
                    data.AdjustWaitTime(Time.deltaTime, hq);

                if (data.GetWaitTime(hq) <= 0)
                {
                    foreach (KeyValuePair<ResourceType, int> entry in data.GetResourcesTraded(hq))
                    {
                        int numDeliveries = (int)entry.Value / 100 + 1;
                        for (int i = 0; i < numDeliveries; ++i)
                        {
                            ColonyDelivery delivery = new ColonyDelivery(mDeliveryContainer, player, entry.Key, deliverySpeed, hq);
                            mDeliveries.Add(delivery);
                            data.AddDelivery(delivery, hq);
                        }
                    }
                    data.ResetColonyData(hq);
                }
            }
        }
        foreach (ColonyDelivery delivery in mDeliveries)
        {
            delivery.UpdateDelivery();

            if (delivery.IsDone())
            {
                deliveriesToRemove.Add(delivery);
            }
        }

        // Finished deliveries are removed after the loop, since changing a list while enumerating
        // it throws.
        foreach (ColonyDelivery cd in deliveriesToRemove)
        {
            mDeliveries.Remove(cd);
        }
    }

    /// <summary>
    /// Players without an HQ get no track. For the others the old track asset is destroyed, and a
    /// new one is spawned, tinted with the team color and bent along the new spline.
    /// </summary>
    private void UpdatePlayerTracks()
    {
        for (PlayerType p = PlayerType.PLAYER_1; p < mGame.getNumPlayers(); p++)
        {
            if (mGame.playerClient(p).getHQ() == HQType.NONE)
                continue;

            if (playerDeliveryData[(int)p] == null)
                playerDeliveryData[(int)p] = new DeliveryData();

            DeliveryData data = playerDeliveryData[(int)p];

            Spline spline = CreateDeliverySpline(p);
            if (spline != null)
            {
                data.DestroyTrackAsset();

                GameObject newTrack = AppMain.gApp.RenderManager.SpawnAsset(AppMain.gApp.infos().Globals.ASSET_PATH_TRACK, Vector3.zero, mDeliveryContainer);
                MRenderManager.SetTeamColor(newTrack, p);
                newTrack.GetComponent<SplineComponent>().SetSpline(spline);

                data.UpdateDeliveryTrack(spline, newTrack);
            }
        }
    }
}
