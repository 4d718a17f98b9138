/*
 * Shows floating resource icons with signed quantity labels, based on the whole amounts each
 * structure reported for a turn. Whenever the game's turn count changes, Update records the active
 * player's HQ consumption, the active player's building production, and consumption for every
 * module. These go into a per-structure queue of resource/amount entries. Separately, about every
 * 0.9 seconds it pops one entry per structure and spawns a freshly instantiated icon for it. This
 * spreads a turn's results out over time instead of showing them all at once.
 */
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;



public class FloatyResourceManagerOriginal : FloatyResourceManagerBase
{
    // Store an enum with the quantity earned
    class ResourceTransform
    {
        public int num;
        public ResourceType eResource;

        public ResourceTransform(ResourceType eResource, int num)
        {
            this.eResource = eResource;
            this.num = num;
        }
    }

    // All queued resources per Hq or building or module
    class StructureQueue
    {
        public List<ResourceTransform> resourceQueue;

        public StructureQueue()
        {
            resourceQueue = new List<ResourceTransform>();
        }

        public void add(ResourceType eResource, int iAmount)
        {
            // Merges amounts for the same resource into one entry, so a queue holds at most one
            // entry per resource type, kept in first-seen order.
            int indx = resourceQueue.FindIndex(x => x.eResource == eResource);
            if (indx != -1)
            {
                resourceQueue[indx].num += iAmount;
            }
            else
            {
                resourceQueue.Add(new ResourceTransform(eResource, iAmount));
            }
        }
    }



    /// <summary>
    /// Minimum seconds between the display rounds in Update.
    /// </summary>
    const float delay = 0.9f;

    AppMain APP;
    /// <summary>
    /// Starts at 0, so nothing is queued while the game still reports turn 0.
    /// </summary>
    int iLastTurn;

    Dictionary<int, StructureQueue> buildingDictionary;
    Dictionary<int, StructureQueue> hqDictionary;
    Dictionary<int, StructureQueue> moduleDictionary;

    float lastTime;

    Dictionary<ResourceType, Sprite> resourceSpriteDictionary;

    public GameObject floatyResourcePrefab;


    public override void Init(MMainCamera camera)
	{
		base.Init(camera);

		APP = AppMain.gApp;
        buildingDictionary = new Dictionary<int, StructureQueue>();
        hqDictionary = new Dictionary<int, StructureQueue>();

        resourceSpriteDictionary = new Dictionary<ResourceType, Sprite>(EnumComparer<ResourceType>.Instance);
        moduleDictionary = new Dictionary<int, StructureQueue>();

        iLastTurn = 0;
        lastTime = 0f;
        

        string path = "InGame_Interface/ResourceIcons";
        Sprite[] resourceSprites = Resources.LoadAll<Sprite>(path);
        foreach (Sprite sprite in resourceSprites)
        {
            foreach (InfoResource resourceInfo in APP.infos().resources())
            {
                if (sprite.name == resourceInfo.mzType)
                {
                    resourceSpriteDictionary[resourceInfo.meType] = sprite;
                    break;
                }
            }
        }
    }


	public override void Update()
	{
        IGameClient game = APP.gameClient();
        // Runs once per turn change. Amounts queued on later turns add to any entry for that
        // resource that has not been shown yet.
        if (game.getTurnCount() != iLastTurn)
        {
            IPlayerClient playerclient = game.playerClient(APP.getActivePlayer());

            foreach (int hqKey in playerclient.getHQList())
            {
                IHQClient hq = game.hqClient(hqKey);
                for (ResourceType eResource = 0; eResource < APP.infos().resourcesNum(); eResource++)
                {
                    // The whole-unit part of the HQ's consumption; values under 1000 in size are
                    // dropped.
                    int amount = hq.getResourceConsumed(eResource) / 1000;
                    if (amount != 0)
                    {
                        if (!hqDictionary.ContainsKey(hqKey))
                        {
                            hqDictionary.Add(hqKey, new StructureQueue());
                        }

                        hqDictionary[hqKey].add(eResource, amount);
                    }
                }
            }

            foreach (int buildingKey in playerclient.getBuildingList())
            {
                IBuildingClient building = game.buildingClient(buildingKey);
                foreach (InfoResource resourceInfo in APP.infos().resources())
                {
                    // Only positive production is queued for buildings, while HQs and modules
                    // queue any nonzero amount.
                    int amount = building.getWholeResourceProduced(resourceInfo.meType);
                    if (amount > 0)
                    {
                        if (!buildingDictionary.ContainsKey(buildingKey))
                        {
                            buildingDictionary.Add(buildingKey, new StructureQueue());
                        }

                        buildingDictionary[buildingKey].add(resourceInfo.meType, amount);
                    }
                }
            }

            foreach (KeyValuePair<int, IModuleClient> modulePair in game.getModuleDictionary())
            {
                foreach (InfoResource resourceInfo in APP.infos().resources())
                {
                    // Covers every module in the game rather than only the active player's.
                    int amount = modulePair.Value.getWholeResourceConsumed(resourceInfo.meType);
                    if (amount != 0)
                    {
                        if (!moduleDictionary.ContainsKey(modulePair.Key))
                        {
                            moduleDictionary.Add(modulePair.Key, new StructureQueue());
                        }

                        moduleDictionary[modulePair.Key].add(resourceInfo.meType, amount);
                    }
                }
            }

            // Recorded after the gathering, so the same turn is not queued twice.
            iLastTurn = game.getTurnCount();
        }


        // Shows one entry per structure each round. For example, a building holding iron and water
        // shows iron now and water about 0.9 seconds later.
        if (Time.time - FloatyResourceManagerOriginal.delay > lastTime)
        {
            lastTime = Time.time;

            // Structures whose client lookup returns null are skipped but keep their queue.
            // Removing from the inner list does not change the dictionary, so the enumeration
            // stays valid.
            var filteredBuildings = buildingDictionary.Where(pair => pair.Value.resourceQueue.Count > 0 && APP.gameClient().buildingClient(pair.Key) != null);
            foreach (var pair in filteredBuildings)
            {
                ShowResourceProduced(APP.gameClient().buildingClient(pair.Key).getWorldPosition(), pair.Value.resourceQueue[0].eResource, pair.Value.resourceQueue[0].num);
                pair.Value.resourceQueue.RemoveAt(0);
            }

            var filteredHqs = hqDictionary.Where(pair => pair.Value.resourceQueue.Count > 0 && APP.gameClient().hqClient(pair.Key) != null);
            foreach (var pair in filteredHqs)
            {
                ShowResourceProduced(APP.gameClient().hqClient(pair.Key).getWorldPosition(), pair.Value.resourceQueue[0].eResource, pair.Value.resourceQueue[0].num);
                pair.Value.resourceQueue.RemoveAt(0);
            }

            var filteredModules = moduleDictionary.Where(pair => pair.Value.resourceQueue.Count > 0 && APP.gameClient().moduleClient(pair.Key) != null);
            foreach (var pair in filteredModules)
            {
                ShowResourceProduced(APP.gameClient().moduleClient(pair.Key).getWorldPosition(), pair.Value.resourceQueue[0].eResource, pair.Value.resourceQueue[0].num);
                pair.Value.resourceQueue.RemoveAt(0);
            }
            
        }
    }

    void ShowResourceProduced(Vector3 worldPos, ResourceType eResource, int quantity)
    {
        if (floatyResourcePrefab == null)
        {
            return;
        }

        Sprite sprite = resourceSpriteDictionary[eResource];

        // Positive quantities get a "+" prefix, and negative ones keep their own minus sign.
        string strQuantity = quantity.ToString();
        if (quantity > 0)
        {
            strQuantity = "+" + strQuantity;
        }

        // Creates a new object on every call with no pooling, 5 units above the structure, and
        // passes null where the bubble version passes its pool.
        GameObject iconGO = MRenderManager.InstantiatePrefab(floatyResourcePrefab, worldPos + new Vector3(0, 5, 0), APP.GameRenderer.WorldTextContainer);

        var icon = iconGO.GetComponent<BuildingResourceBehavior>();
        icon.SetInfo(sprite, strQuantity, null);

        iconGO.transform.rotation = this.camera.transform.rotation;
    }
}
