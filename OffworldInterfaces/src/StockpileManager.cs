/*
 * Owns all stockpile visuals and in-flight deliveries. The constructor spawns one inactive single
 * container and one inactive row per resource, and records the single container's mesh size. It
 * then precomputes a StockpileData for each building and unit type from the attach nodes in their
 * prefabs. Stockpiles are registered by ID through AddStockpile. ResourceDelivery uses the
 * template arrays and GetDeliveryDropoff for spacing. Update runs per frame: it advances and
 * prunes deliveries every call, and on each new turn drops stockpiles whose building or unit is
 * gone and refreshes the rest.
 */
using System.Collections.Generic;
using OffworldInterfaces;
using UnityEngine;

public class StockpileManager
{
    private IGameClient mGame;
    private Dictionary<int, ResourceStockpile> mBuildingStockpiles = new Dictionary<int, ResourceStockpile>();
	private Dictionary<int, ResourceStockpile> mUnitStockpiles = new Dictionary<int, ResourceStockpile>();
	/// <summary>
	/// Keyed per player. GetDeliveryDropoff indexes this directly, so a list must exist for an
	/// owner before a delivery for that owner is created.
	/// </summary>
	public Dictionary<PlayerType, List<ResourceDelivery>> mDeliveries = new Dictionary<PlayerType, List<ResourceDelivery>>(EnumComparer<PlayerType>.Instance);
    private GameObject[] individualResourceAssets;
    private GameObject[] rowResourceAssets;
    /// <summary>
    /// Starts at 0, so a game whose turn count is 0 skips the stockpile refresh until the turn
    /// changes.
    /// </summary>
    private int iLastTurn;
    /// <summary>
    /// Divides spline lengths into seconds compared against Time.time, so it is in world units per
    /// second.
    /// </summary>
    private const float deliverySpeed = 5f;
    private StockpileData[] bStockpileLocations;
    private StockpileData[] uStockpileLocations;

    public StockpileManager(IInfos infos, GameObject templateContainer, IGameClient game)
    {
        int buildingNum = infos.buildings().Count;
        int unitNum = infos.units().Count;
        bStockpileLocations = new StockpileData[buildingNum];
        uStockpileLocations = new StockpileData[unitNum];

        // Templates must exist first, because SetShippingContainerData reads element 0 and the
        // drop-off gap depends on the size recorded there.
        InitResourceAssets(templateContainer);
        SetShippingContainerData(this.individualResourceAssets[0]);

        for (int i = 0; i < buildingNum; i++)
        {
            InfoBuilding info = infos.building((BuildingType)i);
            bStockpileLocations[i] = GetBuildingStockpileInfo(info);
        }

        for (int i = 0; i < unitNum; i++)
        {
            InfoUnit info = infos.unit((UnitType)i);
            uStockpileLocations[i] = GetUnitStockpileInfo(info);
        }

        mGame = game;
    }

    public GameObject[] IndividualResourceAssets
    {
        get { return this.individualResourceAssets; }
    }

    public GameObject[] RowResourceAssets
    {
        get { return this.rowResourceAssets; }
    }

    public Dictionary<int, ResourceStockpile> BuildingStockpiles
    {
        get { return this.mBuildingStockpiles; }
    }

    public Dictionary<int, ResourceStockpile> UnitStockpiles
    {
        get { return this.mUnitStockpiles; }
    }

    public float DeliverySpeed
    {
        get { return deliverySpeed; }
    }

    public StockpileData GetStockpileData(BuildingType building)
    {
        int index = (int)building;
        // Null covers both an out-of-range type and types with no data, such as level-suffix
        // buildings or ones without a prefab.
        if (bStockpileLocations.Length <= index || bStockpileLocations[index] == null)
        {
            return null;
        }
        return bStockpileLocations[index];
    }

    public ResourceStockpile GetBuildingStockpile(int id)
    {
        if (this.mBuildingStockpiles.ContainsKey(id))
        {
            return this.mBuildingStockpiles[id];
        }
        return null;
    }

    public ResourceStockpile GetUnitStockpile(int id)
    {
        if (this.mUnitStockpiles.ContainsKey(id))
        {
            return this.mUnitStockpiles[id];
        }
        return null;
    }

    public TransformInfo GetStockpileOffset(BuildingType building, ResourceType resource)
    {
        StockpileData data = GetStockpileData(building);
        if (data != null)
        {
            return data.GetResourceTransform(resource);
        }

        return null;
    }

    public GameObject GetResourceAsset(ResourceType resource)
    {
		return individualResourceAssets[ (int)resource ];
    }

    public GameObject GetRowResourceAsset(ResourceType resource)
    {
        return rowResourceAssets[(int)resource];
    }

	public float GetDeliveryDropoff(float time, PlayerType owner)
	{
		float dropOffTime = time;

        // The gap is the time needed to travel 1.5 container lengths; e.g. size.x 2 gives 3 / 5 =
        // 0.6 s.
        float gap = (ShippingContainerData.size.x * 1.5f) / deliverySpeed;

		// A single pass in list order, where each conflict can push the time later. E.g. a request
		// of 10 with existing drop-offs 10.2 then 10.9 and a gap of 0.6: the first gives max(10,
		// 10.8) = 10.8, the second gives max(10.8, 11.5) = 11.5.
		foreach (var delivery in mDeliveries[owner])
		{
		    float transitTime = delivery.DropOffTime;
		    
            // Drop-offs more than one gap after the current time are ignored. Earlier ones push
            // the time to at least gap seconds after them.
            if (dropOffTime >= transitTime - gap)
			{
				dropOffTime = Mathf.Max( dropOffTime, transitTime + gap );
			}
		}

		return dropOffTime;
	}

    public void AddStockpile(ITileClient pTile, GameObject asset, InfoBuilding info)
    {
        ResourceStockpile stockpile = new ResourceStockpile(pTile, asset, info, this);
		// A new stockpile for an existing ID replaces the old entry.
		mBuildingStockpiles[ stockpile.ID ] = stockpile;
    }

	public void AddStockpile(IUnitClient uBase, GameObject asset, IInfos info)
    {
        ResourceStockpile stockpile = new ResourceStockpile(uBase, asset, info, this);
		mUnitStockpiles[ stockpile.ID ] = stockpile;
    }

	public void Update()
	{
		foreach (var queue in mDeliveries)
		{
			// Updating before removing lets a delivery that just reached its end, or never
			// spawned, be dropped in the same frame.
			queue.Value.ForEach(d => d.UpdateDelivery());
			queue.Value.RemoveAll(d => d.IsDone());
		}

        if( mGame.getTurnCount() != iLastTurn )
        {
            // remove any stockpiles whose units no longer exist
            var stockpilesToRemove = new List<int>();

            foreach (var stockpile in mBuildingStockpiles) {
                if (AppMain.gApp.gameClient().buildingClient(stockpile.Key) == null) {
                    stockpilesToRemove.Add(stockpile.Key);
                } else {
					stockpile.Value.UpdateStockpile();
                }
            }

            foreach (var stockpile in stockpilesToRemove) {
                mBuildingStockpiles.Remove(stockpile);
            }

			stockpilesToRemove.Clear();
            foreach (var stockpile in mUnitStockpiles)
            {
                if (AppMain.gApp.gameClient().unitClient(stockpile.Key) == null)
                {
                    stockpilesToRemove.Add(stockpile.Key);
                }
                else
                {
                    stockpile.Value.UpdateStockpile();
                }
            }

            foreach (var stockpile in stockpilesToRemove)
            {
                mUnitStockpiles.Remove(stockpile);
            }

            iLastTurn = mGame.getTurnCount();
        }
	}

    private StockpileData GetBuildingStockpileInfo(InfoBuilding buildingInfo)
    {
        if (buildingInfo.mbUsesLevelSuffix)
        {
            return null;
        }

        GameObject asset = AppMain.gApp.RenderManager.GetPrefab(buildingInfo.mzBuildingAsset);

        if (asset == null)
        {
            return null;
        }

        StockpileData result = new StockpileData();
		List<int> importSet = buildingInfo.maiResourceInput;
		List<int> miningSet = buildingInfo.maiResourceMining;
		List<int> exportSet = new List<int>( buildingInfo.maiResourceOutput );
        IInfos info = AppMain.gApp.infos();
        
		// The merge starts at index 1, so resource 0 keeps its plain output value.
		for( int index = 1; index < miningSet.Count; index++ ) {
			if( miningSet[ index ] > exportSet[ index ] ) {
				exportSet[ index ] = miningSet[ index ];
			}
		}

        // nodeId is shared by both loops and advances even when a node is missing. E.g. two
        // imports use import nodes 01 and 02, so the first export looks for export node 03.
        int nodeId = 1;
        for (ResourceType resource = 0; resource < info.resourcesNum(); resource++)
        {
			if (importSet[(int)resource] > 0)
            {
                Transform trans = FindAttachNode(asset, AppMain.gApp.infos().Globals.ATTACH_NODE_IMPORT, nodeId);
                if (trans != null)
                {
                    result.AddTransform(trans, resource, true);
                }
                nodeId++;
            }
        }

        for (ResourceType resource = 0; resource < info.resourcesNum(); resource++)
        {
            if (exportSet[(int)resource] > 0)
            {
                Transform trans = FindAttachNode(asset, AppMain.gApp.infos().Globals.ATTACH_NODE_EXPORT, nodeId);
                if (trans != null)
                {
                    result.AddTransform(trans, resource, false);
                }
                nodeId++;
            }
        }

        return result;
    }

    private StockpileData GetUnitStockpileInfo(InfoUnit unitInfo)
    {
        GameObject asset = AppMain.gApp.RenderManager.GetPrefab(unitInfo.mzAsset);

        if (asset == null)
        {
            return null;
        }

        StockpileData result = new StockpileData();

        int id = 1;
        // Resource nodes 01 to 03 are tried, and all are stored under resource 0, so only the last
        // one found remains.
        for (int i = 0; i < 3; i++)
        {
            Transform trans = FindAttachNode(asset, AppMain.gApp.infos().Globals.ATTACH_NODE_RESOURCE, id);
            if (trans != null)
            {
                result.AddTransform(trans, 0, false);
            }
            id++;
        }

        return result;
    }

    private Transform FindAttachNode(GameObject asset, string childName, int index)
    {
        // The index is padded to two digits; e.g. 7 becomes "07", while 12 stays "12".
        string attachNodeName = childName + index.ToString().PadLeft(2, '0');
        Transform result = RenderUtilities.FindChild(asset.transform, attachNodeName);

        if (result != null)
        {
            return result;
        }

        return null;
    }

    private void InitResourceAssets(GameObject templateContainer)
    {
        individualResourceAssets = new GameObject[(int)AppMain.gApp.infos().resourcesNum()];
        rowResourceAssets = new GameObject[(int)AppMain.gApp.infos().resourcesNum()];

        for (ResourceType resource = 0; resource < AppMain.gApp.infos().resourcesNum(); resource++)
        {
            Color resourceColor = AppMain.gApp.resourceColors().aResourceColors[(int)resource].container;

            // Each resource gets its own tinted clones, kept inactive as templates for later
            // Instantiate calls.
            GameObject ssingle = AppMain.gApp.RenderManager.SpawnAsset(AppMain.gApp.infos().Globals.ASSET_PATH_SHIPPING_CONTAINER, Vector3.zero, templateContainer);
            ssingle.GetComponent<Renderer>().material.color = resourceColor;
            ssingle.SetActive(false);
            individualResourceAssets[(int)resource] = ssingle;


            GameObject srow = AppMain.gApp.RenderManager.SpawnAsset(AppMain.gApp.infos().Globals.ASSET_PATH_SHIPPING_CONTAINERS_ROW, Vector3.zero, templateContainer);
            Material[] assetMaterials = RenderUtilities.FindAllMaterials( srow );
            assetMaterials.ForEach( m => m.color = resourceColor );
            srow.SetActive(false);
            rowResourceAssets[(int)resource] = srow;
        }
    }

    /// <summary>
    /// Records the bounds of the container's shared mesh. If either the filter or the mesh is
    /// missing, ShippingContainerData is left unchanged.
    /// </summary>
    private static void SetShippingContainerData(GameObject shippingContainer)
    {
        MeshFilter meshFilter = shippingContainer.GetComponent<MeshFilter>();
        if (meshFilter != null)
        {
            Mesh sharedMesh = meshFilter.sharedMesh;
            if (sharedMesh != null)
            {
                ShippingContainerData.SetData(sharedMesh.bounds.size);
            }
        }
    }
}
