/*
 * Shows tile highlights under one container object using three sets of reused GameObjects: a
 * single cursor highlight, one pool per resource level, and used and unused lists for each scan
 * type. The Add methods move an object to a tile's world position and tint or animate it. Clearing
 * happens in two phases. Clear hides the cursor highlight and returns pooled and scan objects for
 * reuse, and Cleanup then handles whatever was not taken again, deactivating the scan objects left
 * unused. Calling Clear, re-adding this frame's highlights and then calling Cleanup means a scan
 * object reused in between is never switched off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

public class SelectionHighlightManager
{
    /// <summary>
    /// Indexes the outer level of mScans; NUM_SCAN_TYPES is the count used to size it and is not a
    /// real kind.
    /// </summary>
    enum ScanTypes
    {
        NORMAL = 0,
        SOMETHING_FOUND,
        ALREADY_SCANNED,
        NUM_SCAN_TYPES
    }

    /// <summary>
    /// Indexes the two lists inside each scan type: objects handed out since the last Clear, and
    /// objects free for reuse.
    /// </summary>
    enum HighlightTypes
    {
        USED = 0,
        UNUSED,
        NUM_HIGHLIGHT_TYPES
    }

    AppMain APP;

    GameObject mSelectionContainer;
    GameObject mNormal;
    /// <summary>
    /// Indexed as [scan type][USED or UNUSED]; InitScan builds three by two lists.
    /// </summary>
    List< List< List<GameObject> > > mScans; 
    /// <summary>
    /// One pool per resource level, indexed by the level's integer value.
    /// </summary>
    ResetPool<GameObject>[] mHighlightResources;
    
    public SelectionHighlightManager(GameObject selectionContainer)
    {
        APP = AppMain.gApp;

        mSelectionContainer = selectionContainer;

        // All three parts must exist before Clear or any Add call, because those methods use them
        // without null checks.
        InitNormal();
        InitScan();
        InitResources();
    }

    public void Clear()
    {
        ClearNormal();
        PreClearResources();
        PreClearScan();
    }

    public void Cleanup()
    {
        PostClearResources();
        PostClearScan();
    }

    /// <summary>
    /// The resource level's integer value picks the pool, so it must fall within the count
    /// InitResources used. Each call takes one object from that pool, tints it and moves it to the
    /// tile.
    /// </summary>
    public void AddHighlight(ITileClient tile, Color color, ResourceLevelType resourceLevel = ResourceLevelType.NONE)
    {
        if(tile == null)
        {
            return;
        }

        int resourceLevelIndex = (int)resourceLevel;
        
        GameObject highlightGameObject = mHighlightResources[resourceLevelIndex].Acquire();
        highlightGameObject.GetComponent<Renderer>().material.color = color;
        highlightGameObject.transform.position = tile.getWorldPosition();
    }

    /// <summary>
    /// There is only one cursor object, so each call moves it and the last tile passed wins: white
    /// when valid, red otherwise.
    /// </summary>
    public void AddNormalHighlight(ITileClient tile, bool isValid)
    {
        if(tile == null)
        {
            return;
        }

        mNormal.GetComponent<Renderer>().material.color = isValid ? Color.white : Color.red;

		mNormal.transform.position = tile.getWorldPosition();
        mNormal.SetActive(true);
    }

    void InitNormal()
    {
        mNormal = APP.RenderManager.SpawnAsset(APP.infos().Globals.ASSET_PATH_HIGHLIGHT_PREFIX + "Normal", Vector3.zero, mSelectionContainer);
        mNormal.SetActive(false);
    }

    void ClearNormal()
    {
        mNormal.SetActive(false);
    }

    void InitResources()
    {
        int resourceLevelCount = (int)APP.infos().resourceLevelsNum();

        mHighlightResources = new ResetPool<GameObject>[resourceLevelCount];

        for(int i=0 ; i < mHighlightResources.Length ; ++i)
        {
            // Each level's asset name is the shared resource highlight prefix plus that level's
            // own suffix.
            string resourceAssestName = APP.infos().Globals.ASSET_PATH_HIGHLIGHT_RESOURCE_PREFIX + APP.infos().resourceLevel((ResourceLevelType)i).mzAssetSuffix;
            mHighlightResources[i] = CreateResourcePool(resourceAssestName, mSelectionContainer);
        }
    }

    /// <summary>
    /// The pool spawns new objects from the asset at the origin under the container, and it is
    /// given callbacks that activate or deactivate an object.
    /// </summary>
    static ResetPool<GameObject> CreateResourcePool( string assetName, GameObject container )
    {
		Func<GameObject> factory = () => AppMain.gApp.RenderManager.SpawnAsset(assetName, Vector3.zero, container);
    	var pool = new ResetPool<GameObject>(factory,
    										 go => go.SetActive(true),
                                             null,
    										 go => go.SetActive(false))
        {
            WarningAllocations = 10000
        };
        return pool;
    }

    void PreClearResources()
    {
        // First half of the pool reset; PostClearResources completes it during Cleanup.
        mHighlightResources.ForEach(x => x.Reset());
    }

    void PostClearResources()
    {
        mHighlightResources.ForEach(x => x.PostReset());
    }

    public void AddScanHighlight(ITileClient tile)
    {
        if (tile == null)
            return;

        GameObject scanObject = null;

        VisibilityType eVisibility = tile.getVisibility(APP.getActivePlayer());

        // A tile that is not VISIBLE to the active player gets a scan marker; a VISIBLE tile gets
        // the already-scanned marker.
        if (eVisibility != VisibilityType.VISIBLE)
        {
            //resource found
            if( eVisibility != VisibilityType.HIDDEN && (tile.isGeothermal() || APP.infos().resources().Any(pLoopResource => (int)tile.getResourceLevel(pLoopResource.meType , false) > 0)))
            {
                // A tile that is not HIDDEN and is either geothermal or holds any resource at a
                // level above zero counts as a find, and it is tinted with the HUD's resource
                // colour.
                scanObject = GetScanObject(ScanTypes.SOMETHING_FOUND);
                scanObject.GetComponent <Renderer>().material.color = APP.HUDListener.mScanHighlightResource;
            }
            else//no resource found - out of los
            {
                scanObject = GetScanObject(ScanTypes.NORMAL);
                SimpleAnimation animation = scanObject.GetComponent <SimpleAnimation>();
                if(animation != null)
                {
                    // Using the tile ID as the phase offset gives tiles with different IDs
                    // different animation phases.
                    animation.phaseOffset = tile.getID();
                }
            }
        }
        else //recently scanned - in los and currentl
        {
            // Tinted with the HUD's discovered colour.
            scanObject = GetScanObject(ScanTypes.ALREADY_SCANNED);
            scanObject.GetComponent<Renderer>().material.color = APP.HUDListener.mScanDiscovered; 
        }

		scanObject.transform.position = tile.getWorldPosition();
        scanObject.SetActive(true);
    }

    /// <summary>
    /// Reuses the last unused object of that type, which is cheap to remove from the end of the
    /// list, or spawns a new one when none are free. Either way the object is recorded as used
    /// until the next Clear, and the caller must position and activate it.
    /// </summary>
    GameObject GetScanObject(ScanTypes eScanType)
    {
        GameObject newScanObject = null;

        //pool empty, need to spawn more
        if (mScans[(int)eScanType][(int)HighlightTypes.UNUSED].Count == 0)
        {
            string sAssetPath = null;
            switch(eScanType)
            {
                case ScanTypes.NORMAL              :
                    {
                        sAssetPath = APP.infos().Globals.ASSET_PATH_HIGHLIGHT_SCAN_NORMAL;
                    }
                    break;
                case ScanTypes.SOMETHING_FOUND     :
                    {
                        sAssetPath = APP.infos().Globals.ASSET_PATH_HIGHLIGHT_SCAN_RESOURCE_FOUND;
                    }
                    break;
                case ScanTypes.ALREADY_SCANNED     :
                    {
                        sAssetPath = APP.infos().Globals.ASSET_PATH_HIGHLIGHT_SCAN_EMPTY;
                    }
                    break;
            }

            // The new object spawns at the origin under the container, and AddScanHighlight then
            // moves it to the tile.
            newScanObject = APP.RenderManager.SpawnAsset(sAssetPath, Vector3.zero, mSelectionContainer);
        }
        //found some deactivated already created
        else 
        {
            int scanIndexLast = mScans[(int)eScanType][(int)HighlightTypes.UNUSED].Count - 1;
            newScanObject = mScans[(int)eScanType][(int)HighlightTypes.UNUSED][scanIndexLast];
            mScans[(int)eScanType][(int)HighlightTypes.UNUSED].RemoveAt(scanIndexLast);
        }

        mScans[(int)eScanType][(int)HighlightTypes.USED].Add(newScanObject);
        return newScanObject;
    }

    void InitScan()
    {
        mScans = new List<List<List<GameObject>>>();
        // Loops over the enum values from NORMAL up to the count, so adding a kind before
        // NUM_SCAN_TYPES sizes the lists automatically.
        for(ScanTypes eType = ScanTypes.NORMAL ; eType < ScanTypes.NUM_SCAN_TYPES ; ++eType)
        {
            mScans.Add(new List<List<GameObject>>());
            for(HighlightTypes eHighlightType = HighlightTypes.USED ; eHighlightType < HighlightTypes.NUM_HIGHLIGHT_TYPES ; ++eHighlightType)
            {
                mScans[(int)eType].Add(new List<GameObject>());
            }
        }
    }

    /// <summary>
    /// Moves every used object to the unused list without deactivating it, so scan highlights added
    /// again before Cleanup can take objects back while they are still visible.
    /// </summary>
    void PreClearScan()
    {
        for(int i=0 ; i < mScans.Count() ; ++i)
        {
            for(int j = mScans[i][(int)HighlightTypes.USED].Count - 1 ; j >= 0 ; --j)
            {
                GameObject gameObject = mScans[i][(int)HighlightTypes.USED][j];
                mScans[i][(int)HighlightTypes.UNUSED].Add(gameObject);
            }
            mScans[i][(int)HighlightTypes.USED].Clear();
        }
    }

    /// <summary>
    /// Deactivates whatever is still unused, which means the objects not re-acquired since Clear.
    /// </summary>
    void PostClearScan()
    {
        mScans.ForEach(list =>
            {
                list[(int)HighlightTypes.UNUSED].ForEach(gameObject => gameObject.SetActive(false));
            });
    }
}
