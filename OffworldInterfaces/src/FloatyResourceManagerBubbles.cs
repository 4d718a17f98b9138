/*
 * Turns each structure's resource rate into a stream of floating resource icons, drawn from
 * reusable pools, while the world-text container is active. Every frame, Update walks the active
 * player's worked buildings, then the active player's HQs, then every module in the game. For each
 * structure and resource it adds the rate times the frame time to a per-structure counter. Each
 * time that counter crosses one unit, it spawns one icon and takes one unit back off. Init must
 * run before Update, because it builds the counters, the resource-to-sprite map and the two pools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;



public class FloatyResourceManagerBubbles : FloatyResourceManagerBase
{
	/// <summary>
	/// Bound on how far any counter can grow (production) or fall (consumption). This caps how many
	/// icons can build up while more than one unit is owed, since each frame emits at most one icon
	/// per structure and resource.
	/// </summary>
	const float cMAX_RESOURCE_QUANTITY = 10f;

	AppMain APP;

	IInfos infos;

    /// <summary>
    /// Each list has one float per resource, indexed by (int)ResourceType. Building counters count
    /// up toward +cMAX_RESOURCE_QUANTITY; the HQ and module counters below count down toward its
    /// negative.
    /// </summary>
    Dictionary<int, List<float>> buildingDictionary; // building key to a list of float per resource type
    Dictionary<int, List<float>> hqDictionary; // hq key to a list of float per resource type
    Dictionary<int, List<float>> moduleDictionary; // module key to a list of float per resource type

    Dictionary<ResourceType, Sprite> resourceSpriteDictionary;

    /// <summary>
    /// Either pool is null when its prefab field is unassigned; ShowResourceSprite then draws
    /// nothing for that kind of icon.
    /// </summary>
    ReleasePool<BuildingResourceBehavior> floatyResourceProductionPool;
    ReleasePool<BuildingResourceBehavior> floatyResourceConsumptionPool;

    public GameObject floatyResourceProductionPrefab;
    public GameObject floatyResourceConsumptionPrefab;

    /// <summary>
    /// Half-width of the random horizontal jitter for production icons. UpdateBuildings divides it
    /// by the number of resources the building yields.
    /// </summary>
    public float xRangeProduction;
    public float xOffsetBetweenResourcesProduction;

    public float xRangeConsumption;




	public override void Init(MMainCamera camera)
	{
		base.Init(camera);

		APP = AppMain.gApp;

        game = APP.gameClient();
        infos = APP.infos();

        buildingDictionary = new Dictionary<int, List<float>>();
        hqDictionary = new Dictionary<int, List<float>>();
        moduleDictionary = new Dictionary<int, List<float>>();

        resourceSpriteDictionary = new Dictionary<ResourceType, Sprite>(EnumComparer<ResourceType>.Instance);

        string path = "InGame_Interface/Icons/resourceIcons";

        var resourceSprites = Resources.LoadAll<Sprite>(path);

		// A sprite is kept only if its name equals a resource's mzType. Any resource with no
		// matching sprite has no entry, so showing it would throw KeyNotFoundException in
		// ShowResourceSprite.
		foreach (var sprite in resourceSprites)
		{
            foreach (var resourceInfo in APP.infos().resources())
			{
                if (sprite.name == resourceInfo.mzType)
				{
                    resourceSpriteDictionary[resourceInfo.meType] = sprite;
                    break;
				}
			}
		}

        floatyResourceProductionPool = CreateResourcePool(floatyResourceProductionPrefab, APP.GameRenderer.WorldTextContainer);
        floatyResourceConsumptionPool = CreateResourcePool(floatyResourceConsumptionPrefab, APP.GameRenderer.WorldTextContainer);
    }


    static ReleasePool<BuildingResourceBehavior> CreateResourcePool(GameObject prefab, GameObject container)
    {
        if (prefab == null)
        {
            return null;
        }

        // New instances are placed at the origin under the container. ShowResourceSprite moves
        // each one into place after Acquire. The two callbacks below switch an instance's
        // GameObject on and off.
        Func<BuildingResourceBehavior> instantiator = () =>
        {
            GameObject resourceBubbleGO = MRenderManager.InstantiatePrefab(prefab, Vector3.zero, container);
            return resourceBubbleGO.GetComponent<BuildingResourceBehavior>();
        };
        return new ReleasePool<BuildingResourceBehavior>(
            instantiator,
            x => x.gameObject.SetActive(true),
            x => x.gameObject.SetActive(false)
        );
    }


    public override void Update()
    {
        // While the container is hidden no counters advance, so icons owed during that time are
        // never shown.
        if (!APP.GameRenderer.WorldTextContainer.activeInHierarchy)
        {
            return;
        }

        UpdateBuildings();
        UpdateHQs();
        UpdateModules();
    }



    void UpdateBuildings()
    {
        IPlayerClient playerclient = APP.activePlayerClient();
        foreach (int buildingKey in playerclient.getBuildingList())
        {
            IBuildingClient buildingClient = game.buildingClient(buildingKey);
            if (!buildingClient.isWorked())
            {
                continue;
            }

            BuildingType eType = buildingClient.getType();
            // A first pass counts the resources with a positive combined gain (tile mining plus
            // output). The count sets both the jitter width and the side-by-side spacing used in
            // the second pass.
            int iNumTypes = 0;
            for (ResourceType eResource = 0; eResource < APP.infos().resourcesNum(); eResource++)
            {
                int iGain = game.resourceMiningTile(
                    buildingClient.getType()
                    , eResource
                    , buildingClient.tileClient()
                    , buildingClient.getOwner()
                    , infos.building(eType).maiResourceMining[(int)eResource]
                    , buildingClient.getConnections()
                    , false
                ) + game.resourceOutput(buildingClient.getType(), eResource, buildingClient.tileClient(), buildingClient.getOwner(), buildingClient.getConnections(), false);
                iNumTypes += (iGain > 0) ? 1 : 0;
            }

            if (iNumTypes == 0)
            {
                continue;
            }

            // Increases only for resources that produced this frame, so producing resources take
            // consecutive slots 0..iNumTypes-1.
            int typeIndex = 0;
            for (ResourceType eResource = 0; eResource < APP.infos().resourcesNum(); eResource++)
            {
                int iGain = game.resourceMiningTile(
                    buildingClient.getType()
                    , eResource
                    , buildingClient.tileClient()
                    , buildingClient.getOwner()
                    , infos.building(eType).maiResourceMining[(int)eResource]
                    , buildingClient.getConnections()
                    , false
                ) + game.resourceOutput(buildingClient.getType(), eResource, buildingClient.tileClient(), buildingClient.getOwner(), buildingClient.getConnections(), false);

                // Non-linear cascade after 2 per second production
                float tempValue = iGain / 1000f;
                // The rate is in units per second after dividing by 1000. Above 2 it is compressed
                // so fast producers do not flood the screen. For example, 5000 gives 5, which
                // becomes 1 + sqrt(4) = 3. At exactly 2 both formulas give 2, so the curve has no
                // jump.
                if (tempValue > 2f)
                {
                    tempValue = 1f + Mathf.Sqrt(tempValue - 1f);
                }

                float valueThisFrame = tempValue * Time.deltaTime;

                if (valueThisFrame > 0)
                {
                    if (!buildingDictionary.ContainsKey(buildingKey))
                    {
                        // The list is created the first time a building produces anything, sized
                        // to cover every resource type.
                        buildingDictionary.Add(buildingKey, Enumerable.Repeat(0f, (int)APP.infos().resourcesNum()).ToList());
                    }

                    float amount = buildingDictionary[buildingKey][(int)eResource];
                    // With a rate of 0.5 per second at 60 fps, each frame adds about 0.0083. It
                    // takes about 2 seconds to pass 1 and emit an icon, after which 1 is
                    // subtracted.
                    amount = Mathf.Min(amount + valueThisFrame, cMAX_RESOURCE_QUANTITY);

                    if (amount > 1f)
                    {
                        Vector3 position = buildingClient.tileClient().getWorldPosition();
                        // The jitter narrows as more resources share the building, so neighbouring
                        // icons stay near their own slot.
                        position += Vector3.right * UnityEngine.Random.Range(-xRangeProduction, xRangeProduction) / iNumTypes;
                        if (iNumTypes > 1)
                        {
                            float offset = -(iNumTypes - 1) / 2f + typeIndex; // for iNumTypes == 3, this will be -1, 0, 1
                            position += Vector3.right * offset * xOffsetBetweenResourcesProduction;
                        }

                        ShowResourceSprite(floatyResourceProductionPool, position, eResource);

                        amount -= 1f;
                    }

                    buildingDictionary[buildingKey][(int)eResource] = amount;

                    typeIndex += 1;
                }
            }
        }
    }

    void UpdateHQs()
    {
        IPlayerClient playerclient = APP.activePlayerClient();
        foreach (int hqKey in playerclient.getHQList())
        {
            IHQClient hqClient = game.hqClient(hqKey);
            for (ResourceType eResource = 0; eResource < APP.infos().resourcesNum(); eResource++)
            {
                // Integer division drops any part below 1000. For example, 999 becomes 0 and is
                // skipped, and 1500 becomes 1.
                int consumptionValue = hqClient.getResourceConsumed(eResource) / 1000;
                if (consumptionValue == 0)
                {
                    continue;
                }

                if (!hqDictionary.ContainsKey(hqKey))
                {
                    hqDictionary.Add(hqKey, Enumerable.Repeat(0f, (int)APP.infos().resourcesNum()).ToList());
                }

                float amount = hqDictionary[hqKey][(int)eResource];
                // The counter falls only when consumptionValue is negative. For example, at -2 per
                // second it passes -1 after about half a second, which shows one icon and adds 1
                // back.
                amount = Mathf.Max(amount + consumptionValue * Time.deltaTime, -cMAX_RESOURCE_QUANTITY);

                if (amount < -1f)
                {
                    Vector3 position = hqClient.tileClient().getWorldPosition();
                    position += Vector3.right * UnityEngine.Random.Range(-xRangeConsumption, xRangeConsumption);

                    ShowResourceSprite(floatyResourceConsumptionPool, position, eResource);

                    amount += 1f;
                }

                hqDictionary[hqKey][(int)eResource] = amount;
            }
        }
    }

    void UpdateModules()
    {
        // Goes over every module in the game, not only the active player's. Null entries are
        // skipped.
        foreach (KeyValuePair<int, IModuleClient> modulePair in game.getModuleDictionary())
        {
            int moduleKey = modulePair.Key;
            IModuleClient moduleClient = modulePair.Value;
            if (moduleClient == null)
                continue;
            for (ResourceType eResource = 0; eResource < APP.infos().resourcesNum(); eResource++)
            {
                int consumptionValue = moduleClient.getResourceConsumed(eResource) / 1000;
                if (consumptionValue == 0)
                {
                    continue;
                }

                if (!moduleDictionary.ContainsKey(moduleKey))
                {
                    moduleDictionary.Add(moduleKey, Enumerable.Repeat(0f, (int)APP.infos().resourcesNum()).ToList());
                }

                float amount = moduleDictionary[moduleKey][(int)eResource];
                amount = Mathf.Max(amount + consumptionValue * Time.deltaTime, -cMAX_RESOURCE_QUANTITY);

                if (amount < -1f)
                {
                    Vector3 position = moduleClient.tileClient().getWorldPosition();
                    position += Vector3.right * UnityEngine.Random.Range(-xRangeConsumption, xRangeConsumption);

                    ShowResourceSprite(floatyResourceConsumptionPool, position, eResource);

                    amount += 1f;
                }

                moduleDictionary[moduleKey][(int)eResource] = amount;
            }
        }
    }


    void ShowResourceSprite(ReleasePool<BuildingResourceBehavior> pool, Vector3 worldPos, ResourceType eResource)
    {
        if (pool == null)
        {
            return;
        }

        // Every resource reaching this line must have a sprite matched in Init.
        Sprite sprite = resourceSpriteDictionary[eResource];

        BuildingResourceBehavior bubble = pool.Acquire();
        // Lifts the icon 5 units above the tile and turns it to face the camera's rotation. The
        // pool is passed to SetInfo along with the sprite.
        bubble.transform.position = worldPos + new Vector3(0, 5, 0);
        bubble.transform.rotation = this.camera.transform.rotation;
        bubble.SetInfo(sprite, null, pool);
    }
}
