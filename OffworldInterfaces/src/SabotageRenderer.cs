/*
 * Turns sabotage events from the game client into timed visual effects: each event queues
 * SabotageEventSpawner objects, which Update counts down and which then spawn assets and register
 * them back with the renderer. Effects that belong to a tile and sabotage type are kept per tile
 * in TileSabotageFX slots so they can be looked up later, while the others go into a plain list.
 * Chain delays are read once from the chain prefabs' particle lifetimes and stagger both tile and
 * chain effects along the affected tiles. Update must be called every frame for any queued effect
 * to appear.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;

public class SabotageRenderer
    : GameEventAdapter
{
    private AppMain APP;
    private IGameClient mGame;
    private GameObject mEffectsContainer;
    private List<SabotageEventSpawner> mSabotageEventSpawners = new List<SabotageEventSpawner>(); // objects being spawned with a delay
    
    private List<GameObject> sabotageFX = new List<GameObject>();
    /// <summary>
    /// Keyed by tile ID; each value holds one slot per sabotage type, and Update drops a tile's
    /// entry once every slot compares equal to null.
    /// </summary>
    private Dictionary<int, TileSabotageFX> persistingSabotageFX = new Dictionary<int, TileSabotageFX>();
    /// <summary>
    /// Per-type seconds between consecutive tiles of a chain, taken from the chain prefab's
    /// particle life.
    /// </summary>
    private Dictionary<SabotageType, float> sabotageChainDelays = new Dictionary<SabotageType, float>(EnumComparer<SabotageType>.Instance);

    /// <summary>
    /// Registering as a game event listener is what routes onSabotageEvent here, and SetChainDelays
    /// needs the sabotage infos and prefabs to be loadable at construction time.
    /// </summary>
    public SabotageRenderer(GameObject effectsContainer)
    {
        APP = AppMain.gApp;
        mGame = APP.gameClient();
        mEffectsContainer = effectsContainer;
        mGame.gameEventsClient().addGameEventListener(this);
        SetChainDelays();
    }

    public GameObject GetPersistentFX(int tileID, SabotageType sabotage)
    {
        if(persistingSabotageFX.ContainsKey(tileID))
        {
            return persistingSabotageFX[tileID].GetSabotageObject(sabotage);
        }
        return null;
    }

    public void AddFX(GameObject fxObject)
    {
        sabotageFX.Add(fxObject);
    }

    /// <summary>
    /// Creates the tile's slot container on first use; a later call for the same tile and type
    /// overwrites the earlier object reference.
    /// </summary>
    public void AddPersistentFX(int tileID, SabotageType sabotage, GameObject fxObject)
    {
        if(!persistingSabotageFX.ContainsKey(tileID))
        {
            persistingSabotageFX[tileID] = new TileSabotageFX();
        }
        persistingSabotageFX[tileID].SetSabotageObject(sabotage, fxObject);
    }

    /// <summary>
    /// Clearing first lets this be rerun; sabotage types with no chain asset, or whose chain prefab
    /// lacks an MParticleSystem, get no entry and fall back to GetChainDelay's default.
    /// </summary>
    public void SetChainDelays()
    {
        sabotageChainDelays.Clear();
        foreach(InfoSabotage info in APP.infos().sabotages())
        {
            if(info.mzChainAsset != string.Empty)
            {
                GameObject prefab = AppMain.gApp.RenderManager.GetPrefab(info.mzChainAsset);
                MParticleSystem particles = prefab.GetComponent<MParticleSystem>();
                if (particles != null)
                {
                    sabotageChainDelays[info.meType] = particles.getLife();
                }
            }
        }
    }

    /// <summary>
    /// Types with no recorded chain delay use one second.
    /// </summary>
    public float GetChainDelay(SabotageType sabotage)
    {
        if(sabotageChainDelays.ContainsKey(sabotage))
        {
            return sabotageChainDelays[sabotage];
        }
        return 1.0f;
    }

    /// <summary>
    /// Spawners whose delay runs out this frame spawn their asset here and are then removed by the
    /// RemoveAll below, so each one applies once.
    /// </summary>
    public void Update()
    {
        foreach(SabotageEventSpawner spawner in mSabotageEventSpawners)
        {
            spawner.Update();
        }

        // Keys are collected first because removing from a Dictionary while enumerating its Keys
        // throws.
        List<int> removeKeys = new List<int>();
        foreach(int tileID in persistingSabotageFX.Keys)
        {
            if (persistingSabotageFX[tileID].IsEmpty())
            {
                removeKeys.Add(tileID);
            }
        }
        foreach (int key in removeKeys)
        {
            persistingSabotageFX.Remove(key);
        }

        // Removal comes after the spawner loop because changing a List during foreach throws.
        mSabotageEventSpawners.RemoveAll((SabotageEventSpawner spawner) =>
        {
            return spawner.IsDone();
        });
    }

    /// <summary>
    /// Spawns persistent effects for every frozen building or construction tile with a known
    /// sabotage type, with the particle life set to the tile's remaining frozen time so the effect
    /// ends when the freeze does.
    /// </summary>
    public void RefreshActiveSabotageEffects()
    {
        foreach(ITileClient tile in mGame.tileClientAll())
        {
            if(tile.isFrozen() && tile.getFrozenSabotageType() != SabotageType.NONE)
            {
                if (tile.isBuilding() || tile.isConstruction())
                {
                    string zAsset = APP.infos().sabotage(tile.getFrozenSabotageType()).mzTileAsset;
                    if (zAsset != string.Empty)
                    {
                        GameObject fxObject = AppMain.gApp.RenderManager.SpawnAsset(zAsset, tile.getWorldPosition(), mEffectsContainer);
                        AddPersistentFX(tile.getID(), tile.getFrozenSabotageType(), fxObject);
                        SetParticleData(fxObject, tile.getFrozenTime());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Objects without an MParticleSystem are left untouched; otherwise their life becomes
    /// duration, and if the system asks to match the tile, the terrain material is pushed down its
    /// hierarchy.
    /// </summary>
    public void SetParticleData(GameObject pFX, float duration)
    {
        MParticleSystem particles = pFX.GetComponent<MParticleSystem>();
        if (particles == null)
        {
            return;
        }
        particles.setLife(duration);

        if (particles.matchTileMaterial)
        {
            Material terrainMaterial = APP.GameRenderer.TerrainRenderer.TerrainMaterial;
            if (terrainMaterial != null)
            {
                ChangeParticleMaterial(pFX, terrainMaterial);
            }
        }
    }

    /// <summary>
    /// Only non-particle renderers get the material, so particle renderers anywhere in the tree
    /// keep their own.
    /// </summary>
    private void ChangeParticleMaterial(GameObject mAsset, Material mat)
    {
        // Change the material if it's the end material
        if (mAsset.GetComponent<Renderer>() != null && mAsset.GetComponent<ParticleSystem>() == null)
        {
            mAsset.GetComponent<Renderer>().material = mat;
        }

        // Recurisivly change all children
        if (mAsset.transform.childCount > 0)
        {
            foreach (Transform child in mAsset.transform)
            {
                ChangeParticleMaterial(child.gameObject, mat);
            }
        }
    }

    /// <summary>
    /// Queues up to four kinds of effect: one on the initial tile at once, one per affected tile,
    /// one chain piece between each pair of consecutive tiles, and one per affected unit that still
    /// has a renderer.
    /// </summary>
    override public void onSabotageEvent(GameEventSabotage sabotageEvent)
    {
        InfoSabotage sabotageInfo = APP.infos().sabotage(sabotageEvent.meSabotage);
        ITileClient initialTile = mGame.tileClient(sabotageEvent.miTileID);

#region Spawn effects
        if (sabotageInfo.mzAsset != string.Empty)
        {
            mSabotageEventSpawners.Add(new SabotageEventSpawner(sabotageInfo.meType, sabotageInfo.mzAsset, initialTile.getWorldPosition(), Quaternion.identity, mEffectsContainer, 0.0f, 0.0f, initialTile.getID(), false));
        }

        for (int i = 0; i < sabotageEvent.mAffectedTiles.Count; ++i)
        {
            //iterate thru each affected tile
            ITileClient tempTile = mGame.tileClient(sabotageEvent.mAffectedTiles[i]);

            // tile effect
            if (sabotageInfo.mzTileAsset != string.Empty)
            {
                float chainDelay = 0f;
                int frozenTime = 0;
                // mFrozenTimes may be shorter than mAffectedTiles; tiles past its end get a frozen
                // time of zero.
                if (i < sabotageEvent.mFrozenTimes.Count)
                {
                    frozenTime = sabotageEvent.mFrozenTimes[i];
                }
                
                if(sabotageInfo.mzChainAsset != string.Empty)
                {
                    // Tiles light up in order along the chain, e.g. with a 0.5 second chain delay
                    // the third tile (i = 2) starts after 1.0 second.
                    chainDelay = i * GetChainDelay(sabotageInfo.meType);
                }
                
                // Subtracting the delay keeps the end time fixed: with frozen time 10 and delay
                // 1.0, the effect lives 9.0 seconds and finishes at 10 like the first tile's.
                mSabotageEventSpawners.Add(new SabotageEventSpawner(sabotageInfo.meType, sabotageInfo.mzTileAsset, tempTile.getWorldPosition(), Quaternion.identity, mEffectsContainer, frozenTime - chainDelay, chainDelay, tempTile.getID(), false));
            }

            // chain effect
            if (sabotageInfo.mzChainAsset != string.Empty && (i < (sabotageEvent.mAffectedTiles.Count - 1)))
            {
                // Only tiles before the last get a chain piece, since each piece points from this
                // tile to the next.
                ITileClient nextAffectedTile = mGame.tileClient(sabotageEvent.mAffectedTiles[i + 1]);
                // Because the cut-piece assets in the game are directional we need to calculate the rotation from this tile, to the next
                DirectionType ValueType = TileClient.GetClosestDirectionType(nextAffectedTile.getWorldPosition() - tempTile.getWorldPosition());
                Quaternion rotation = TileClient.getEdgeRotation(ValueType);

                // The chain piece shares the tile effect's delay so both appear together, and its
                // duration is zero.
                mSabotageEventSpawners.Add(new SabotageEventSpawner(sabotageInfo.meType, sabotageInfo.mzChainAsset, tempTile.getWorldPosition(), rotation, mEffectsContainer, 0f, (i * GetChainDelay(sabotageInfo.meType)), tempTile.getID(), false));
            }
        }

        // unit effect
        if (sabotageInfo.mzUnitAsset != string.Empty)
        {
            for (int i = 0; i < sabotageEvent.mAffectedUnits.Count; ++i)
            {
                UnitRenderer unitRenderer = APP.GameRenderer.UnitManager.GetUnitRenderer(sabotageEvent.mAffectedUnits[i]);
                if (unitRenderer != null)
                {
                    // Unit effects use the unit's current transform position and the constructor
                    // defaults of no delay, no duration and no tile.
                    mSabotageEventSpawners.Add(new SabotageEventSpawner(sabotageInfo.meType, sabotageInfo.mzUnitAsset, unitRenderer.Asset.transform.position, Quaternion.identity, mEffectsContainer));
                }
            }
        }
#endregion
    }
}

/// <summary>
/// Holds one pending effect until its delay elapses, then spawns it through the renderer.
/// </summary>
internal class SabotageEventSpawner
{
    private SabotageType sType;
    private string assetName;
    private Vector3 position;
    private Quaternion rotation;
    private GameObject container;
    private float duration;
    private float delay;
    private int tileID;
    private bool isFrozen;

    public SabotageEventSpawner(SabotageType type, string assetName, Vector3 position, Quaternion rotation, GameObject container, float duration = 0.0f, float delay = 0.0f, int tile = 0, bool frozenState = false)
    {
        this.sType = type;
        this.assetName = assetName;
        this.position = position;
        this.rotation = rotation;
        this.container = container;
        this.duration = duration;
        this.delay = delay;
        this.tileID = tile;
        this.isFrozen = frozenState;
    }

    public void Update()
    {
        // Time.deltaTime is subtracted every frame; a delay of zero still spawns on the first
        // Update.
        delay -= Time.deltaTime;
        if(delay <= 0.0f)
        {
            Apply();
        }
    }

    /// <summary>
    /// Matches the condition under which Update has just called Apply.
    /// </summary>
    public bool IsDone()
    {
        return delay <= 0.0f;
    }

    /// <summary>
    /// In the frozen state an existing persistent effect is only extended when its remaining time
    /// is shorter than duration; otherwise a new asset is spawned and registered as persistent or
    /// plain.
    /// </summary>
    public void Apply()
    {
        if (isFrozen)
        {
            GameObject frozenSabotageObj = AppMain.gApp.GameRenderer.SabotageRenderer.GetPersistentFX(tileID, sType);
            if (frozenSabotageObj != null)
            {
                MParticleSystem particles = frozenSabotageObj.GetComponent<MParticleSystem>();
                if (particles != null && particles.remainingTime() < duration)
                {
                    particles.setLife(duration);
                    return;
                }
            }
        }

        GameObject sabotageObj = AppMain.gApp.RenderManager.SpawnAsset(assetName, position, container);
        sabotageObj.transform.rotation = rotation;
        AppMain.gApp.GameRenderer.SabotageRenderer.SetParticleData(sabotageObj, duration);

        if (isFrozen)
        {
            AppMain.gApp.GameRenderer.SabotageRenderer.AddPersistentFX(tileID, sType, sabotageObj);
        }
        else
        {
            AppMain.gApp.GameRenderer.SabotageRenderer.AddFX(sabotageObj);
        }
    }
}

/// <summary>
/// Holds at most one effect object per sabotage type for a single tile, indexed by the numeric
/// value of SabotageType.
/// </summary>
public class TileSabotageFX
{
    private List<GameObject> sabotageFX;
    public TileSabotageFX()
    {
        // One null slot is created per sabotage info, so slot count equals the number of sabotage
        // infos.
        sabotageFX = AppMain.gApp.infos().sabotages().Select(x => (GameObject)null).ToList();
    }

    public List<GameObject> SabotageFX
    {
        get { return sabotageFX; }
    }

    public GameObject GetSabotageObject(SabotageType sabotage)
    {
        // Requires (int)sabotage to lie between zero and the number of sabotage infos minus one,
        // or the list indexer throws.
        return sabotageFX[(int)sabotage];
    }

    public void SetSabotageObject(SabotageType sabotage, GameObject fxObject)
    {
        sabotageFX[(int)sabotage] = fxObject;
    }

    /// <summary>
    /// Unity's overloaded equality makes destroyed GameObjects compare equal to null, so a tile
    /// counts as empty once all its effects are destroyed.
    /// </summary>
    public bool IsEmpty()
    {
        for (int i = 0; i < sabotageFX.Count; ++i)
        {
            if(sabotageFX[i] != null)
            {
                return false;
            }
        }
        return true;
    }
}
