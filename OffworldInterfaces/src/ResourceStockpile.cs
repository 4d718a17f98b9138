/*
 * Shows the container stack attached to one building or one unit. The building constructor keeps,
 * for each resource, the larger of mined and output amounts, and places a stockpile for every
 * resource with a count of at least one. The unit constructor places one for the unit's current
 * cargo. StockpileResources either reuses a child named "ResourceStockpile" and tints it, or
 * clones a row template from StockpileManager onto an attach node. It then sets shadow casting and
 * a zero container count and activates the object. StockpileManager calls UpdateStockpile once per
 * turn, but only unit stockpiles are rescaled to their cargo fill.
 */
using UnityEngine;
using System.Collections;
using OffworldInterfaces;
using System.Collections.Generic;
using System.Linq;

public class ResourceStockpile
{
	/// <summary>
	/// mID is the key in the manager's dictionaries. currentQuantity starts at -1, outside the 0–10
	/// range, so the first unit update always writes the shader value.
	/// </summary>
	private int mID = -1;
	private int currentQuantity = -1;
    private StockpileManager sManager;
	private AssetType parentType;
	private int maxQuantity;
	private IUnitClient uBase;
	private ResourceType resource;
	private GameObject stockpileAsset;

	public ResourceStockpile( ITileClient pTile, GameObject building, InfoBuilding buildingInfo, StockpileManager manager )
	{
		mID = pTile.getBuildingID();
	    sManager = manager;
	    parentType = AssetType.BUILDING;
		List<int> importSet = buildingInfo.maiResourceMining;
		List<int> exportSet = new List<int>(buildingInfo.maiResourceOutput);

		// The loop runs over exportSet's length and also indexes importSet, so the mining list
		// must be at least as long. Each entry becomes the larger value; e.g. mining 2 against
		// output 0 gives 2.
		for( int index = 0; index < exportSet.Count; index++ ) {
			if( importSet[ index ] > exportSet[ index ] ) {
				exportSet[ index ] = importSet[ index ];
			}
		}
			
		// One StockpileResources call is made per qualifying resource, so maxQuantity, resource
		// and stockpileAsset end up holding the last one processed.
		StockpileResourcesList( building, exportSet, AppMain.gApp.infos().Globals.ATTACH_NODE_EXPORT, false );
	}

    public ResourceStockpile(IUnitClient unitClient, GameObject unit, IInfos info, StockpileManager manager)
    {
        mID = unitClient.getID();
        sManager = manager;
        parentType = AssetType.UNIT;
		uBase = unitClient;

		if( uBase.getCargoResource() != ResourceType.NONE ) {
			this.StockpileResources( unit, uBase.getCargoResource(), AppMain.gApp.infos().Globals.ATTACH_NODE_RESOURCE, false );
		}
    }

	public ResourceType Resource
	{
		get { return this.resource; }
	}

	public GameObject StockpileAsset
	{
		get { return this.stockpileAsset; }
	}

    public int ID
    {
        get { return mID; }
    }

	/// <summary>
	/// Building stockpiles fall through here unchanged; only units are refreshed.
	/// </summary>
	public void UpdateStockpile() 
	{
		if( parentType == AssetType.UNDEFINED ) {
			return;
		}

		if( parentType == AssetType.UNIT ) {
			this.UpdateStockpiles( this.uBase );
		}
	}

	public void UpdateStockpiles(ITileClient pTile)
    {
        int iBuildingID = pTile.getBuildingID();
        IBuildingClient pBuilding = AppMain.gApp.gameClient().buildingClient(iBuildingID);
        if( pBuilding != null) {
			int numContainers = this.maxQuantity > 0 ? (int)((float)pBuilding.getWholeResourceStockpile( this.resource ) / (float)this.maxQuantity) * 10 : 0;
			numContainers = Mathf.Max( numContainers, 0 );
        }
    }

	public void UpdateStockpiles(IUnitClient unit)
    {
		if( this.stockpileAsset == null ) {
			return;
		}

		// Fill ratio against one shipment; e.g. cargo 35 with maxQuantity 100 gives 0.35,
		// ceil(3.5) = 4 containers, written as 40.
		float utilization = this.maxQuantity > 0 ? Mathf.Clamp01( (float)unit.getWholeCargoQuantity() / (float)this.maxQuantity ) : 0.0f;
		int containersToEnable = Mathf.CeilToInt( 10.0f * utilization );

		// The property block is rebuilt only when the container count changes, which avoids a new
		// block every turn.
		if( containersToEnable != this.currentQuantity ) {
			this.currentQuantity = containersToEnable;

			MaterialPropertyBlock properties = new MaterialPropertyBlock();
			properties.AddFloat( "_ContainerCount", (float)( containersToEnable * 10 ) );
			this.stockpileAsset.GetComponent<Renderer>().SetPropertyBlock( properties );
		}
    }

	private void StockpileResources( GameObject asset, ResourceType resourceType, string nodePrefix, bool isImport ) {
		// maxQuantity is the resource's shipment size, so a full shipment maps to 10 containers.
		this.maxQuantity = AppMain.gApp.infos().resource( resourceType ).miShipment;

		// A stockpile already built into the model is reused and tinted rather than cloned.
		Transform stockpile = RenderUtilities.FindChild( asset.transform, "ResourceStockpile" );
		if( stockpile != null ) {
			this.stockpileAsset = stockpile.gameObject;

			Color resourceColor = AppMain.gApp.resourceColors().aResourceColors[ (int)resourceType ].container;
			Material[] assetMaterials = RenderUtilities.FindAllMaterials( this.stockpileAsset );
			assetMaterials.ForEach( m => m.color = resourceColor );
		} else {
			int resourceNodeId = 1;
	        // The node name is the prefix plus a two-digit number. Because resourceNodeId starts
	        // at 1 on every call, only the node ending in "01" is looked up.
	        Transform resourceNodeTransform = RenderUtilities.FindChild(asset.transform, nodePrefix + (resourceNodeId++).ToString().PadLeft(2, '0'));
			if (resourceNodeTransform != null)
			{
				// keep track of original rotation, instantiate stockpile in default orientation
				Quaternion originalRotation = resourceNodeTransform.rotation;
				// resource is set only on this branch; the reuse branch leaves it at its previous
				// value.
				resource = resourceType;
				// The node is set to identity while the clone is placed and parented. Restoring
				// the rotation afterwards then turns the child with it, so the clone ends up with
				// the node's orientation on top of the template's own.
				resourceNodeTransform.rotation = Quaternion.identity;

				this.stockpileAsset = GameObject.Instantiate(this.sManager.RowResourceAssets[(int)resourceType]) as GameObject;

				// position, parent, and orient the stockpile to the appropriate export position
				this.stockpileAsset.transform.position = resourceNodeTransform.position;
				this.stockpileAsset.transform.parent = resourceNodeTransform;
				resourceNodeTransform.rotation = originalRotation;
				this.stockpileAsset.name = "ResourceStockpile";
			}
		}

		// activate the new stockpile's game object
		if( this.stockpileAsset != null )
		{
			// Unit stockpiles cast no shadows; building ones do.
			bool castShadows = parentType != AssetType.UNIT;

			// set shadow casting for all new children
			MeshRenderer[] stockpileRenderers = this.stockpileAsset.GetComponentsInChildren<MeshRenderer>( true );
			foreach( MeshRenderer renderer in stockpileRenderers ) {
				renderer.shadowCastingMode = castShadows ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
			}

			// The stack starts empty until an update sets a real count.
			MaterialPropertyBlock properties = new MaterialPropertyBlock();
			properties.AddFloat( "_ContainerCount", 0 );
			this.stockpileAsset.GetComponent<Renderer>().SetPropertyBlock( properties );

			// Clones of the inactive row template stay hidden without this call.
			stockpileAsset.SetActive( true );
		}
	}

	private void StockpileResourcesList( GameObject asset, IList<int> resourceList, string nodePrefix, bool isImport )
	{
		for( int index = 0; index < resourceList.Count; index++ ) {
			// The list index is used directly as the ResourceType value, and only counts of one or
			// more get a stockpile.
			if( resourceList[ index ] >= 1 ) {
				this.StockpileResources( asset, (ResourceType)index, nodePrefix, isImport );
			}
		}
	}
}
