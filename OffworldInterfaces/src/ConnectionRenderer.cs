/*
 * Draws connector pieces between neighboring buildings of the same type and owner. The first
 * Update on a non-empty map spawns hidden template connectors per building type and direction and
 * caches each tile's owner and building ID. After any change to those, it hides every pooled
 * connector and resets the per-type, per-direction counters. It then walks all buildings,
 * reactivating or cloning one connector per matching neighbor. Pools grow but never shrink, and
 * the counters decide which pooled objects are reused.
 */
using System.Collections.Generic;
using UnityEngine;
using OffworldInterfaces;

public class ConnectionRenderer
{
    private AppMain APP;
    private IGameClient mGame;

    /// <summary>
    /// Owner per tile as of the last Update, compared tile by tile to detect changes; tileBuildings
    /// does the same for building IDs.
    /// </summary>
    private PlayerType[] tileOwners;
    private int[] tileBuildings;

    private GameObject mConnectionContainer;

    private GameObject[,] baseConnectors;
    private List<GameObject>[,] buildingConnectors;

    /// <summary>
    /// Number of pooled connectors used so far in the current rebuild, per building type and
    /// direction.
    /// </summary>
    private int[,] connectorIndexes;

    public ConnectionRenderer(IGameClient game, GameObject connectionContainer)
    {
        APP = AppMain.gApp;
        mGame = game;
        mConnectionContainer = connectionContainer;
    }

    /// <summary>
    /// Only building types with connections get templates and pools; other types keep null entries,
    /// which ClearBuildingConnectors skips. Templates exist for E, SE and SW only.
    /// </summary>
    private void InitBuildingConnectors()
    {
        // Get connection prefabs
        int numBuildings = APP.infos().buildings().Count;
        int numDirections = (int)DirectionType.NUM_TYPES;

        connectorIndexes = new int[numBuildings, numDirections];
        baseConnectors = new GameObject[numBuildings, numDirections];
        buildingConnectors = new List<GameObject>[numBuildings, numDirections];

        for (int i = 0; i < numBuildings; ++i)
        {
            InfoBuilding info = APP.infos().building((BuildingType)i);
            if (info.mbConnections)
            {
                GameObject prefabEast = APP.RenderManager.SpawnAsset(info.mzConnectorAssetE, Vector3.zero, APP.GameRenderer.TemplateContainer);
                GameObject prefabNorthEast = APP.RenderManager.SpawnAsset(info.mzConnectorAssetSE, Vector3.zero, APP.GameRenderer.TemplateContainer);
                GameObject prefabNorthWest = APP.RenderManager.SpawnAsset(info.mzConnectorAssetSW, Vector3.zero, APP.GameRenderer.TemplateContainer);

                // Templates stay inactive under the template container; visible connectors are
                // clones of them.
                prefabEast.SetActive(false);
                prefabNorthEast.SetActive(false);
                prefabNorthWest.SetActive(false);

                baseConnectors[i, (int)DirectionType.E] = prefabEast;
                baseConnectors[i, (int)DirectionType.SE] = prefabNorthEast;
                baseConnectors[i, (int)DirectionType.SW] = prefabNorthWest;

                for (int j = 0; j < numDirections; ++j)
                {
                    buildingConnectors[i, j] = new List<GameObject>();
                }
            }
        }
    }
    
    private void UpdateBuildingConnectors()
    {
        // Every rebuild starts with all connectors hidden, so connectors for buildings that
        // vanished or changed owner simply stay hidden.
        ClearBuildingConnectors();

        // Check each building for ownership changes across the board.
        foreach (KeyValuePair<int, IBuildingClient> kvp in mGame.getBuildingDictionary())
        {
            IBuildingClient building = kvp.Value;

            if (APP.infos().building(building.getType()).mbConnections)
            {
                AddBuildingConnectors(building);
            }
        }
    }

    private void ClearBuildingConnectors()
    {
        List<GameObject> currConnection;

        for (int type = 0; type < buildingConnectors.GetLength(0); ++type)
        {
            for (int dir = 0; dir < buildingConnectors.GetLength(1); ++dir)
            {
                currConnection = buildingConnectors[type, dir];

                if (currConnection == null)
                {
                    continue;
                }

                foreach (GameObject connection in currConnection)
                {
                    connection.SetActive(false);
                }
            }
        }

        // Reset the counters.
        for (int i = 0; i < (int)APP.infos().buildingsNum(); ++i)
        {
            // Skip north and south
            for (DirectionType dir = DirectionType.E; dir <= DirectionType.SW; ++dir)
            {
                // Only the E to SW range is counted anywhere, so only those counters need
                // resetting.
                connectorIndexes[i, (int)dir] = 0;
            }
        }
    }

    private void AddBuildingConnectors(IBuildingClient building)
    {
        if (building == null)
        {
            return;
        }

        ITileClient currTile = building.tileClient();
        // Scans the same E to SW range that has connector templates.
        for (DirectionType dir = DirectionType.E; dir <= DirectionType.SW; ++dir)
        {
            ITileClient nextTile = mGame.mapClient().tileClientAdjacent(currTile, dir);

            if (nextTile == null)
            {
                continue;
            }

            IBuildingClient joinedBuilding = nextTile.buildingClient();

            if (joinedBuilding == null)
            {
                continue;
            }

            // Compares raw getOwner values, not the visible owner used for borders.
            if (joinedBuilding.getType() == building.getType() &&
                nextTile.getOwner() == currTile.getOwner())
            {
                AddBuildingConnector(building, dir);
            }
        }
    }

    /// <summary>
    /// Takes the next pooled connector for this type and direction, cloning the template when the
    /// pool is used up. Example: with 2 pooled objects and the counter at 2, a third clone is
    /// created and added, and the counter becomes 3.
    /// </summary>
    private void AddBuildingConnector(IBuildingClient building, DirectionType direction)
    {
        // Use an object from the pool if one is available for reuse.
        int typeIndex = (int)building.getType();
        int dirIndex = (int)direction;
        int index = connectorIndexes[typeIndex, dirIndex];
        GameObject connection;

        if (index < buildingConnectors[typeIndex, dirIndex].Count)
            connection = buildingConnectors[typeIndex, dirIndex][index];
        else
        {
            connection = Object.Instantiate(baseConnectors[typeIndex, dirIndex], Vector3.zero, Quaternion.identity) as GameObject;
            connection.transform.parent = mConnectionContainer.transform;

            buildingConnectors[typeIndex, dirIndex].Add(connection);
        }

        // A pooled object may last have joined another player's buildings.
        MRenderManager.SetTeamColor(connection, building.getOwner());
        connectorIndexes[typeIndex, dirIndex]++;
        // The connector sits at the building's position; its direction comes from the template it
        // was cloned from.
        connection.transform.position = building.getWorldPosition();
        connection.SetActive(true);
    }

    /// <summary>
    /// Nothing happens until the map reports tiles; the first such Update allocates the caches,
    /// spawns templates and forces a rebuild.
    /// </summary>
    public void Update()
    {
        bool isDirty = false;
        int numTiles = mGame.mapClient().numTiles();
        if (numTiles > 0)
        {
            if (tileOwners == null)
            {
                tileOwners = new PlayerType[numTiles];
                tileBuildings = new int[numTiles];

                InitBuildingConnectors();

                isDirty = true;
            }

            for (int i = 0; i < numTiles; ++i)
            {
                ITileClient tile = mGame.tileClient(i);

                // Any owner or building ID difference marks the frame dirty; the cache is updated
                // for every tile either way.
                isDirty |= (tile.getOwner() != tileOwners[i]);
                isDirty |= (tile.getBuildingID() != tileBuildings[i]);
                
                tileOwners[i] = tile.getOwner();
                tileBuildings[i] = tile.getBuildingID();
            }
        }

        if (isDirty)
        {
            UpdateBuildingConnectors();
        }
    }
}
