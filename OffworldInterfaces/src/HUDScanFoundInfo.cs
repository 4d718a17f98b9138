/*
 * Shows how much of the map the active player has explored, their scan count, the map region, and
 * how many unowned visible tiles carry each resource or a geothermal vent. DoFirstUpdate sets the
 * region label once. It also spawns one entry per resource that can appear, plus one geothermal
 * entry, filling worldResourceEntries and geothermalEntry. Update refreshes the labels and
 * recounts tiles every frame, so it depends on those entries already existing. Each count goes
 * through UpdateResourceDisplayWithCount, which switches the entry between found and not-found
 * colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;
using UnityEngine.UI;

public class HUDScanFoundInfo : HUDPanel
{
    /// <summary>
    /// A class rather than a struct, so the foreach loop in updateResourceButtons can increment
    /// count in place on each element.
    /// </summary>
    private class ResourceCounter
    {
        public OffworldInterfaces.ResourceType resource;

        public int count;

        public ResourceCounter(OffworldInterfaces.ResourceType resource, int count)
        {
            this.resource = resource;
            this.count = count;
        }
    }

    public IxretecText amountExploredText;
    public Image scanImage;
    public IxretecText scanNumText;
    public IxretecText mapTypeText;
    public GameObject worldResourcePanel;
    private Dictionary<OffworldInterfaces.ResourceType, ScanWorldResourceFound> worldResourceEntries;
    private ScanWorldResourceFound geothermalEntry;

    protected override void Update()
    {
        base.Update();
        var player = APP.activePlayerClient();
        // Multiplying by 100 before the integer division keeps whole percentages: 37 visible tiles
        // of 120 gives 3700 / 120 = 30. Math.Max keeps the divisor at least 1 when the map reports
        // zero tiles.
        amountExploredText.text = (HUDPanel.TEXT("TEXT_HUDINFO_PERCENT_EXPLORED",
            TextExtensions.ToText(100 * player.getVisibleTilesNum() /
                                  Math.Max(APP.gameClient().numTiles(), 1))));
        scanNumText.text = (player.getScans().ToString());
        updateResourceButtons();
    }

    protected override void DoFirstUpdate()
    {
        base.DoFirstUpdate();
        mapTypeText.text = (HUDPanel.TEXT("TEXT_HUDINFO_SCAN_MAP_REGION",
            TextExtensions.ToText(APP.infos().terrainClass(APP.gameClient().getTerrainClass()).meName)));
        createResourceButtons();
    }

    private void createResourceButtons()
    {
        // Resources with an appearance probability of zero get no entry, so they are neither
        // counted nor shown.
        List<OffworldInterfaces.ResourceType> resourcesThatAppear =
            (from info in APP.infos().resources()
                where info.miAppearanceProb > 0
                select info.meType).ToList<OffworldInterfaces.ResourceType>();
        worldResourceEntries = new Dictionary<OffworldInterfaces.ResourceType, ScanWorldResourceFound>();
        foreach (OffworldInterfaces.ResourceType resourceType in resourcesThatAppear)
        {
            GameObject entryObject = APP.RenderManager.SpawnUIAsset(APP.infos().Globals.ASSET_PATH_UI_HUD_SCAN_WORLD_RESOURCE_FOUND, worldResourcePanel);
            ScanWorldResourceFound entry = entryObject.GetComponent<ScanWorldResourceFound>();
            entry.worldThingImage.sprite = APP.HUDDirector.GetResourceIcon(resourceType);
            entry.SetData(APP.HUDDirector.GetMainEventHandler(),
                new GuiActionInfo((int) ItemType.SCAN_RESOURCE, (int) resourceType, -1));
            worldResourceEntries[resourceType] = entry;
        }
        // Geothermal vents are not a ResourceType, so they get a separate entry whose action
        // carries SCAN_GEOTHERMAL and -1 in place of a resource.
        GameObject geothermalObject = APP.RenderManager.SpawnUIAsset(APP.infos().Globals.ASSET_PATH_UI_HUD_SCAN_WORLD_RESOURCE_FOUND, worldResourcePanel);
        geothermalEntry = geothermalObject.GetComponent<ScanWorldResourceFound>();
        geothermalEntry.SetData(APP.HUDDirector.GetMainEventHandler(),
            new GuiActionInfo((int) ItemType.SCAN_GEOTHERMAL, -1, -1));
        geothermalEntry.worldThingImage.sprite = APP.HUDDirector.getGeothermalIcon();
    }

    private void updateResourceButtons()
    {
        // Counters start at zero on every call, so counts never carry over between frames.
        List<ResourceCounter> counters =
            (from entry in worldResourceEntries
                select new ResourceCounter(entry.Key, 0)).ToList<ResourceCounter>();
        int geothermalCount = 0;
        // Only visible tiles with no owner are counted; claimed tiles are skipped even if they
        // hold resources.
        var unownedTiles = APP.activePlayerClient().getVisibleTiles().Where<OffworldInterfaces.ITileClient>(
            o => o.getOwner() == OffworldInterfaces.PlayerType.NONE);
        foreach (OffworldInterfaces.ITileClient tile in unownedTiles)
        {
            foreach (ResourceCounter resourceCounter in counters)
            {
                // A tile adds one to every resource whose level isn't 0, so a tile holding two
                // resources counts toward both.
                if ((int) tile.getResourceLevel(resourceCounter.resource, false) != 0)
                {
                    resourceCounter.count++;
                }
            }
            if (tile.isGeothermal())
            {
                geothermalCount++;
            }
        }
        foreach (ResourceCounter resourceCounter in counters)
        {
            UpdateResourceDisplayWithCount(worldResourceEntries[resourceCounter.resource], resourceCounter.count);
        }
        UpdateResourceDisplayWithCount(geothermalEntry, geothermalCount);
    }

    private void UpdateResourceDisplayWithCount(ScanWorldResourceFound control, int count)
    {
        control.countText.text = HUDPanel.TEXT("TEXT_HUDINFO_RESOURCE_COUNT", TextExtensions.ToText(count));
        // A count of zero selects the not-found colours for both label and icon; any positive
        // count selects the found colours.
        control.countText.color = count == 0 ? control.notFoundTextColor : control.foundTextColor;
        control.worldThingImage.color = count == 0 ? control.notFoundIconColor : control.foundIconColor;
    }
}
