/*
 * Keeps one ConstructionRenderer per building ID in the game's construction dictionary. New IDs
 * get a renderer on first sight, every present renderer is updated each frame, and renderers whose
 * ID has left the dictionary are destroyed and dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using OffworldInterfaces;

public class ConstructionManager
{
    private AppMain APP;
    private Dictionary<int, ConstructionRenderer> constructionRenderers = new Dictionary<int,ConstructionRenderer>();
    private GameObject mTemporaryBuildingsContainer;
    
    public ConstructionManager(GameObject temporaryBuildingsContainer)
    {
        APP = AppMain.gApp;
        mTemporaryBuildingsContainer = temporaryBuildingsContainer;
    }

    public void Update()
    {
        Dictionary<int, IConstructionClient> constructions = APP.gameClient().getConstructionDictionary();
        foreach (var iter in constructions)
        {
            int buildingID = iter.Key;
            IConstructionClient construction = iter.Value;

            if (!constructionRenderers.ContainsKey(buildingID))
            {
                constructionRenderers.Add(buildingID, new ConstructionRenderer(mTemporaryBuildingsContainer));
            }
            constructionRenderers[buildingID].Update(construction);
        }

        // Find out which buildings need clean up.
        List<int> buildingIDs = new List<int>();
        // Stale IDs are collected first and removed afterwards, because removing from a dictionary
        // while enumerating it throws.
        foreach (var iter in constructionRenderers)
        {
            if (!constructions.ContainsKey(iter.Key))
            {
                buildingIDs.Add(iter.Key);
            }
        }
        foreach (int ID in buildingIDs)
        {
            constructionRenderers[ID].Destroy();
            constructionRenderers.Remove(ID);
        }
    }
}
