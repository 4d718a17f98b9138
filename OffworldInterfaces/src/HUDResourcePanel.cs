/*
 * Builds one HUDResourceRow per resource defined in the game infos. Each frame it routes the
 * market's resource changes to the matching rows. DoFirstUpdate caches infos and the game client,
 * then creates the rows and attaches each to the scene's HUDTabWidget. Update groups
 * game.getResourceChanges() by resource. It then hands each row its list of changes to show
 * shortage or surplus arrows, or clears its arrows when it has none. Other code can fetch rows by
 * type through this dictionary.
 */
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;
using System;
using System.Collections.Generic;

public class HUDResourcePanel : HUDPanel
{
    public Text textRateHeading;
    public Text textQuantityHeading;
    public Text textPriceHeading;
    public GameObject parentResourceContainer;
    public GameObject prefabResourceRow;

    /// <summary>
    /// Filled once by AddResourceRow. Dictionary.Add throws on a repeated resource type, and Update
    /// indexes every info resource here, so each type needs exactly one row.
    /// </summary>
    [HideInInspector] public Dictionary<ResourceType, HUDResourceRow> resourceDictionary = new Dictionary<ResourceType, HUDResourceRow>();

    OffworldInterfaces.IGameClient game;
    OffworldInterfaces.IInfos mInfo;

    protected override void DoFirstUpdate()
    {
        base.DoFirstUpdate();

        mInfo = APP.infos();
        game = APP.gameClient();
        CreateRows();
    }

    protected override void Update()
    {
        base.Update();

        // Rebuilt every frame. Each list keeps the order of getResourceChanges, and SetPointerInfo
        // walks that order from the front.
        Dictionary<ResourceType, List<ResourceChange>> resourceChangeMap = new Dictionary<ResourceType, List<ResourceChange>>();
        foreach (ResourceChange rc in game.getResourceChanges())
        {
            if (!resourceChangeMap.ContainsKey(rc.meResource))
            {
                List<ResourceChange> listChanges = new List<ResourceChange>();
                listChanges.Add(rc);
                resourceChangeMap.Add(rc.meResource, listChanges);
            }
            else
            {
                resourceChangeMap[rc.meResource].Add(rc);
            }
        }

        foreach (OffworldInterfaces.InfoResource resource in mInfo.resources())
        {
            if (resourceChangeMap.ContainsKey(resource.meType))
            {
                // Set shortage/surplus warning arrows
                resourceDictionary[resource.meType].SetPointerInfo(resourceChangeMap[resource.meType]);
            }
            else
            {
                // Hide warning arrows if exist
                resourceDictionary[resource.meType].ClearShortageSurplusArrows();
            }
        }
    }

    void CreateRows()
    {
        mInfo.resources().ForEach((pResource) =>
        {
            // FindObjectOfType runs once per resource, so every row gets the same widget, or null
            // if none exists; AreFlyoutsOpen treats null as closed.
            AddResourceRow(pResource.meType, UnityEngine.Object.FindObjectOfType<HUDTabWidget>());
        });
    }

    HUDResourceRow AddResourceRow(ResourceType resource, HUDTabWidget tabWidget)
    {
        GameObject newRow = IxretecUI.CloneUI(prefabResourceRow, parentResourceContainer);
        HUDResourceRow hudrc = newRow.GetComponent<HUDResourceRow>();
        hudrc.resource = resource;
        hudrc.SetTabWidget(tabWidget);
        resourceDictionary.Add(resource, hudrc);

        return hudrc;
    }

    public HUDResourceRow GetResourceRow(ResourceType resource)
    {
        // Throws KeyNotFoundException for a type that has no row.
        return resourceDictionary[resource];
    }
}
