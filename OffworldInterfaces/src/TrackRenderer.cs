/*
 * Builds and draws rail tracks from each player's HQ to its HQ-connected buildings. Update polls
 * every tile's owner and building ID; the first time the map has tiles it builds a table of six
 * edges per tile and the track templates, and any change triggers UpdateTracks. UpdateTracks hides
 * the pooled track objects, groups the export edges of connected buildings by owner, then searches
 * each player's own tiles for shortest edge paths from the HQ edges. Each step is drawn by reusing
 * or cloning a template chosen from a table indexed by both edges' directions and their relation,
 * and a spline per building edge is traced back toward the HQ and cached.
 */
using UnityEngine;

using System.Collections.Generic;

using OffworldInterfaces;

public class TrackRenderer 
{
    private AppMain APP = null;

	private IGameClient mGame = null;
	
	/// <summary>
	/// A value of -1 means not yet measured; CreateBaseTracks sets it once, and UpdatePlayerTracks
	/// lifts every cached spline by it.
	/// </summary>
	private float trackHeight = -1.0f;
	
	// Limited to one edge per tile
	private Edge[] tileEdges = null;
	/// <summary>
	/// Each tile's owner and building ID as of the previous Update, compared with the live values
	/// to detect changes; allocated on the first Update that sees tiles.
	/// </summary>
	private PlayerType[] tileOwners = null;
	private int[] tileBuildings = null;

    /// <summary>
    /// Export edges of HQ-connected buildings keyed by the owner of the building's tile; emptied
    /// and refilled by each UpdateBuildingEdges.
    /// </summary>
    private Dictionary<PlayerType, List<Edge>> buildingEdges = new Dictionary<PlayerType, List<Edge>>(EnumComparer<PlayerType>.Instance);
    
    // Rendering cache
    private GameObject mTrackContainer;
    /// <summary>
    /// Pool of cloned track objects per track type; trackIndexes[type] counts how many are in use
    /// in the current rebuild, and objects past that count stay hidden until reused.
    /// </summary>
    private List<GameObject>[] trackAssets = new List<GameObject>[(int)TracksTemp.TRACK_TYPES.Length];
    /// <summary>
    /// Keyed by the ID of the building edge each spline ends at.
    /// </summary>
    private Dictionary<int, Spline> trackSplines = new Dictionary<int, Spline>();
    private int[] trackIndexes = new int[(int)TracksTemp.TRACK_TYPES.Length];
    /// <summary>
    /// Inactive templates, one per track type, that AddTrack clones when a pool runs short.
    /// </summary>
    private GameObject[] baseTracks = new GameObject[(int)TracksTemp.TRACK_TYPES.Length];
    /// <summary>
    /// Indexed [start direction, end direction, edge relation]: 6 x 6 directions by the 4 values
    /// GetEdgeRelation returns; filled by InitTrackData.
    /// </summary>
    private TrackData[,,] trackData = new TrackData[6,6,4];

    /// <summary>
    /// Tracks of the active player keep a white material color and everyone else's are greyed,
    /// before team color is applied.
    /// </summary>
    private Color activePlayerColor = new Color(1, 1, 1);
    private Color opponentColor = new Color(0.5f, 0.5f, 0.5f);

	/* TrackRenderer */
	public TrackRenderer(IGameClient game)
	{
        APP = AppMain.gApp;
        
        mGame = game;

        // Every cloned track is parented under this object.
        mTrackContainer = new GameObject("Tracks");
	}
    
	public GameObject TrackContainer
	{
		get { return mTrackContainer; }
	}
    
	/// <summary>
	/// Returns null until a rebuild has cached a spline for this edge, and again after ClearTracks.
	/// </summary>
	public Spline GetTrackSpline(int edgeID)
	{
		if (trackSplines.ContainsKey(edgeID))
		{
            return trackSplines[edgeID];
		}
		return null;
	}

	/// <summary>
	/// Nothing happens until the map reports tiles. The first such call builds edges and templates
	/// and forces a rebuild. After that every tile is compared with the previous snapshot; a
	/// difference on any tile triggers a full rebuild.
	/// </summary>
	public void Update()
	{
		// Check to see if ownership has changed
        bool ownersChanged = false;

        int numTiles = mGame.mapClient().numTiles();
        if (numTiles > 0)
        {
            if (tileEdges == null)
            {
                tileOwners = new PlayerType[numTiles];
                tileBuildings = new int[numTiles];

                // Edges must exist before InitTracks, because the templates and the track table
                // are built from edges around tile 1 via GetEdge and GetSharedEdge.
                InitEdges();
                InitTracks();
                ownersChanged = true;
            }

            for (int tID = 0; tID < numTiles; tID++)
            {
                ITileClient tile = mGame.tileClient(tID);
                // The |= keeps the flag set once any tile differs, while the loop still refreshes
                // every snapshot so the next call compares against this one.
                ownersChanged |= (tile.getOwner() != tileOwners[tID]);
                ownersChanged |= (tile.getBuildingID() != tileBuildings[tID]);
                
                tileOwners[tID] = tile.getOwner();
                tileBuildings[tID] = tile.getBuildingID();
            }
        }

        if (ownersChanged)
        {
            UpdateTracks();
        }
	}
    
    /// <summary>
    /// Destroys every pooled clone and template, resets the render manager's prefabs, rebuilds the
    /// templates and redraws all tracks.
    /// </summary>
    public void ReloadTracks()
    {
        ClearTracks();

        foreach (List<GameObject> trackList in trackAssets)
        {
            foreach (GameObject assetGO in trackList)
            {
                Object.Destroy(assetGO);
            }
        }
        // The new array holds null lists until CreateBaseTracks fills each slot, so InitTracks has
        // to run before any pool is touched.
        trackAssets = new List<GameObject>[(int)TracksTemp.TRACK_TYPES.Length];
        
        foreach (GameObject baseTrackGO in baseTracks)
        {
            Object.Destroy(baseTrackGO);
        }
        baseTracks = new GameObject[(int)TracksTemp.TRACK_TYPES.Length];

        APP.RenderManager.ResetPrefabs();
        
        InitTracks();

        UpdateTracks();
    }

	/// <summary>
	/// Order matters: ClearTracks resets the pool counters, building edges are regathered, then
	/// each player is drawn in turn.
	/// </summary>
	public void UpdateTracks()
	{
        ClearTracks();
        UpdateBuildingEdges();
        
        // Walks PlayerType values upward from PLAYER_1, stopping below the player count.
        for (PlayerType ePlayerType = PlayerType.PLAYER_1; ePlayerType < mGame.getNumPlayers(); ePlayerType++)
        {
            UpdatePlayerTracks(ePlayerType);
        }
    }

    /// <summary>
    /// Objects are hidden rather than destroyed so AddTrack can reuse them. The guard reads
    /// buildingEdges from the previous rebuild; if it was empty, nothing was drawn and there is
    /// nothing to hide.
    /// </summary>
    public void ClearTracks()
    {
        // Not initialized
        if ((tileEdges == null) || (buildingEdges.Count == 0))
        {
            return;
        }

        // Hide all of the current assets
        foreach (List<GameObject> trackList in trackAssets)
        {
            foreach (GameObject assetGO in trackList)
            {
                assetGO.SetActive(false);
            }
        }
        
        // Reset variables
        trackIndexes = new int[(int)TracksTemp.TRACK_TYPES.Length];
        // With the splines gone, GetTrackSpline returns null until the next rebuild.
        trackSplines.Clear();
    }
    
    /// <summary>
    /// Tiles without a building (ID below zero) or not connected to an HQ are skipped; each export
    /// direction listed in the building type's stockpile data adds that side's edge of the tile.
    /// </summary>
    public void UpdateBuildingEdges()
    {
        // Rebuild the edge references
        buildingEdges.Clear();
        for (int tID = 0; tID < mGame.mapClient().numTiles(); tID++)
        {
            ITileClient tile = mGame.tileClient(tID);
            int bID = tile.getBuildingID();
			if (bID >= 0) 
			{
				if (tile.isConnectedToHQ())
				{
					BuildingType type = tile.buildingClient().getType();
                    StockpileData sData = AppMain.gApp.GameRenderer.StockpileManager.GetStockpileData(type);
                    
                    foreach (DirectionType direction in sData.GetExportDirections())
                    {
                        AddBuildingEdge(tile, direction);
                    }
				}
			}
        }
    }

    /// <summary>
    /// The table holds numTiles * 6 edges; a second pass runs over it only once every edge exists.
    /// </summary>
    public void InitEdges()
    {
        // Set up one edge per tile (override equality to catch)
        tileEdges = new Edge[mGame.mapClient().numTiles() * 6];
        for (int i = 0; i < mGame.mapClient().numTiles(); i++)
        {
            ITileClient tile = mGame.tileClient(i);

            for (DirectionType direction = DirectionType.NW; direction < DirectionType.NUM_TYPES; direction++)
            {
                Edge newEdge = new Edge(tile, direction, this);
                // Each edge is stored at its own ID, while GetEdge reads with tileID * 6 +
                // direction, so the two must agree.
                tileEdges[newEdge.ID] = newEdge;
            }
        }

        // Initialize edge connections
        foreach (Edge edge in tileEdges)
        {
            // Done as a separate pass so connections can reach edges of neighbouring tiles that
            // were created later in the first loop.
            edge.GetConnectedEdges();
        }
    }
    
    public Edge GetEdge(ITileClient tile, DirectionType edgeDirection)
	{
		// Example: tile 3 with (int)direction 2 gives index 3 * 6 + 2 = 20.
		int edgeIndex = (tile.getID() * 6) + (int)edgeDirection;
		return tileEdges[edgeIndex];
	}
    
    // Edges must be initialized and connections created first
    public void AddBuildingEdge(ITileClient tile, DirectionType direction)
    {
        // The list for an owner is created with its first edge; the same edge can be added more
        // than once.
        PlayerType ePlayerType = tile.getOwner();
        if (!buildingEdges.ContainsKey(ePlayerType))
        {
            buildingEdges[ePlayerType] = new List<Edge>();
        }
        
        Edge edge = GetEdge(tile, direction);
        buildingEdges[ePlayerType].Add(edge);
    }

    /// <summary>
    /// Builds a two-node spline from A to B on the ground plane, with manual tangents. Each edge's
    /// back vector is rotated by the edge's rotation, flipped to point along the A-to-B chord and
    /// scaled by trackTangentLength. Mathf.Sign returns 1 for zero, so a back vector exactly
    /// perpendicular to the chord keeps its direction.
    /// </summary>
    public static Spline TrackSpline(Edge edgeA, Edge edgeB)
    {
        RenderingProperties rp = AppMain.gApp.GameRenderer.RenderingProperties;
        
        Vector3 flatten = new Vector3(1.0f, 0.0f, 1.0f);
        // The flatten vector zeroes y, so the chord and both node positions lie in the horizontal
        // plane.
        Vector3 edgeDir = Vector3.Scale(edgeB.WorldPosition - edgeA.WorldPosition, flatten);

        // Vector of travel direction of spline (i.e. away from the tile)
        Vector3 backVectorA = (edgeA.GetEdgeRotation() * Vector3.back);
        Vector3 backVectorB = (edgeB.GetEdgeRotation() * Vector3.back);

        // Flip the vector if we are going the wrong way
        backVectorA *= Mathf.Sign(Vector3.Dot(edgeDir, backVectorA));
        backVectorB *= Mathf.Sign(Vector3.Dot(edgeDir, backVectorB));

        // Adjust for elbow
        backVectorA *= rp.trackTangentLength;
        backVectorB *= rp.trackTangentLength;

        Spline AB = new Spline();
        AB.AutomaticTangents = false;

        AB.AddNode(Vector3.Scale(edgeA.WorldPosition, flatten), backVectorA);
        AB.AddNode(Vector3.Scale(edgeB.WorldPosition, flatten), backVectorB);

        return AB;
    }
    
    /// <summary>
    /// Uses the same tangent math as TrackSpline but appends to an existing spline: only the first
    /// call adds A, so the calls A-B then B-C give one continuous spline. Positions here keep their
    /// y, unlike TrackSpline.
    /// </summary>
    public static void AddTrackNode(Edge edgeA, Edge edgeB, Spline spline)
    {
        RenderingProperties rp = AppMain.gApp.GameRenderer.RenderingProperties;

        Vector3 flatten = new Vector3(1.0f, 0.0f, 1.0f);
        Vector3 edgeDir = Vector3.Scale(edgeB.WorldPosition - edgeA.WorldPosition, flatten);
        
        // Vector of travel direction of spline (i.e. away from the tile)
        Vector3 backVectorA = (edgeA.GetEdgeRotation() * Vector3.back);
        Vector3 backVectorB = (edgeB.GetEdgeRotation() * Vector3.back);

        // Flip the vector if we are going the wrong way
        backVectorA *= Mathf.Sign(Vector3.Dot(edgeDir, backVectorA));
        backVectorB *= Mathf.Sign(Vector3.Dot(edgeDir, backVectorB));

        // Adjust for elbow
        backVectorA *= rp.trackTangentLength;
        backVectorB *= rp.trackTangentLength;

        spline.AutomaticTangents = false;
        if (spline.GetNodeCount() == 0)
        {
            spline.AddNode(edgeA.WorldPosition, backVectorA);
        }
        spline.AddNode(edgeB.WorldPosition, backVectorB);
    }
    
    /// <summary>
    /// Does nothing when tracksGenerateGeometry is off. Otherwise the table entry for the two
    /// directions and their relation picks the template type, placement and rotation, and the next
    /// unused pooled object of that type is taken, or a new clone is made.
    /// </summary>
    public void AddTrack(Edge start, Edge end, PlayerType owner)
    {
        if (APP.GameRenderer.RenderingProperties.tracksGenerateGeometry)
        {
            int edgeRelation = GetEdgeRelation(start, end);
            TrackData tData = trackData[(int)start.Direction, (int)end.Direction, edgeRelation];
            
            int trackType = (int)tData.trackType;
            int trackIndex = trackIndexes[trackType];
            List<GameObject> trackList = trackAssets[trackType];

            GameObject asset;
            // Example: with two curve pieces pooled and two already used in this rebuild, the
            // index is 2, so a third is cloned and appended.
            if (trackList.Count > trackIndex)
            {
                asset = trackList[trackIndex];
            }
            else
            {
                GameObject track = baseTracks[trackType];
                asset = Object.Instantiate(track, Vector3.zero, Quaternion.identity) as GameObject;
                trackAssets[trackType].Add(asset);

                asset.transform.parent = mTrackContainer.transform;
            }
            
            // The stored offset is zero for the order the template was built in, and the forward
            // start minus end for the reverse order, so the piece is anchored at the forward start
            // edge either way.
            asset.transform.position = start.WorldPosition + tData.offset;
            asset.transform.rotation = tData.rotation;

            // Set Colors
            if (owner == APP.getActivePlayer())
            {
                asset.GetComponent<Renderer>().material.color = activePlayerColor;
            }
            else
            {
                asset.GetComponent<Renderer>().material.color = opponentColor;
            }
            MRenderManager.SetTeamColor(asset, owner);
            
            asset.SetActive(true);

            trackIndexes[trackType]++;
        }
    }

    /// <summary>
    /// Gathers all six edges of every HQ tile the player has; these seed the path search.
    /// </summary>
    private List<Edge> GetHQEdges(IPlayerClient player)
    {
        List<Edge> edges = new List<Edge>();
        foreach (int iHQID in player.getHQList())
        {
            IHQClient hq = mGame.hqClient(iHQID);
            int iTile = hq.getTileID();

            ITileClient tileHQ = AppMain.gApp.gameClient().tileClient(iTile);

            // From the edges
            for (DirectionType direction = DirectionType.NW; direction < DirectionType.NUM_TYPES; direction++)
            {
                edges.Add(GetEdge(tileHQ, direction));
            }
        }
        return edges;
    }
    
    /// <summary>
    /// Returns 0 when both edges are on one tile, 1 when end's shared edge lies on start's tile, 2
    /// when start's shared edge lies on end's tile, and 3 otherwise. A missing shared edge gives a
    /// null tile, so that test fails.
    /// </summary>
    private int GetEdgeRelation(Edge start, Edge end)
    {
        ITileClient tileA = start.ParentTile;
        ITileClient tileAPart = end.GetSharedEdge() == null ? null : end.GetSharedEdge().ParentTile;

        ITileClient tileB = end.ParentTile;
        ITileClient tileBPart = start.GetSharedEdge() == null ? null : start.GetSharedEdge().ParentTile;
        
        int returnType;
        if (tileA == tileB)
        {
            returnType = 0; // First type
        }
        else if (tileA == tileAPart)
        {
            returnType = 1; // Second type
        }
        else if (tileB == tileBPart)
        {
            returnType = 2; // Third type
        }
        else
        {
            returnType = 3; // Fourth type
        }

        return returnType;
    }

    /// <summary>
    /// CreateBaseTracks runs first; InitTrackData then fills the table that AddTrack reads.
    /// </summary>
    private void InitTracks()
    {
        CreateBaseTracks();
        InitTrackData();
    }

    /// <summary>
    /// Builds one template spline for each relation value, in the order 0 to 3, around tile 1's NW
    /// and NE edges and their shared edges, so template index i matches relation i. Each spline is
    /// shifted so its first node sits at the origin, which lets AddTrack place a clone at the start
    /// edge's position.
    /// </summary>
    private void CreateBaseTracks()
    {
        // ADJ = {A,B} {A,C} {D,E} {D,F}
        Spline[] ADJ = new Spline[4];
        
        ITileClient centerTile = mGame.tileClient(1);
        
        Edge nwEdge = GetEdge(centerTile, DirectionType.NW);
        Edge seEdge = nwEdge.GetSharedEdge();
        
        Edge neEdge = GetEdge(centerTile, DirectionType.NE);
        Edge swEdge = neEdge.GetSharedEdge();

        ADJ[0] = TrackSpline(nwEdge, neEdge);
        ADJ[1] = TrackSpline(nwEdge, swEdge);
        ADJ[2] = TrackSpline(seEdge, neEdge);
        ADJ[3] = TrackSpline(seEdge, swEdge);
        
        // Center the splines
        foreach (Spline spline in ADJ)
        {
            spline.Translate(-spline.GetNodePosition(0));
        }
        
        // Create some variable length tracks
        for (int i = 0; i < (int)TracksTemp.TRACK_TYPES.Length; i++)
        {
            GameObject asset = AppMain.gApp.RenderManager.SpawnAsset(APP.infos().Globals.ASSET_PATH_TRACK, Vector3.zero, AppMain.gApp.GameRenderer.TemplateContainer);
            // Measured once, from the first spawned asset that has a SplineMesh with a source
            // mesh: twice its bounds size along z.
            if (trackHeight < 0f)
            {
                SplineMesh sMesh = asset.GetComponent<SplineMesh>();
                if (sMesh != null)
                {
                    Mesh mesh = sMesh.sourceMesh;
                    if (mesh != null)
                    {
                        trackHeight = mesh.bounds.size.z * 2.0f;
                    }
                }
            }
            
            MAssert.NotNull(asset.GetComponent<SplineMesh>(), string.Empty);
            MAssert.NotNull(asset.GetComponent<SplineComponent>(), string.Empty);
            // The spline is applied before both spline components are destroyed, and the object is
            // left inactive as a template.
            asset.GetComponent<SplineComponent>().SetSpline(ADJ[i]);
            
            Object.Destroy(asset.GetComponent<SplineMesh>());
            Object.Destroy(asset.GetComponent<SplineComponent>());

            asset.SetActive(false);
            
            baseTracks[i] = asset;
            trackAssets[i] = new List<GameObject>();
        }
    }

    /// <summary>
    /// Uses the NE neighbour of tile 1 as the sample tile. For each direction r it pairs that edge
    /// with the next direction's edge and with both shared edges, which gives relations 0 to 3 with
    /// a rotation of 60 * r degrees about y.
    /// </summary>
    private void InitTrackData()
    {
        ITileClient centerTile = mGame.mapClient().tileClientAdjacent(mGame.tileClient(1), DirectionType.NE);
        for (DirectionType direction = DirectionType.NW; direction < DirectionType.NUM_TYPES; direction++)
        {
            Edge start1 = GetEdge(centerTile, direction);
            Edge end1 = start1.GetSharedEdge();

            Edge start2 = GetEdge(centerTile, Utils.wrapDirection(direction, 1));
            Edge end2 = start2.GetSharedEdge();

            int r = (int)direction;
            CreateTrackData(start1, start2, 0, r);
            CreateTrackData(start1, end2,   1, r);
            CreateTrackData(end1, start2,   2, r);
            CreateTrackData(end1, end2,     3, r);
        }
    }
    
    /// <summary>
    /// Checks that the computed relation matches the expected type, then fills the forward entry
    /// and the reversed entry. The reversed entry is indexed by the swapped directions and the
    /// reverse relation, but it keeps the forward type and rotation, and its offset moves the piece
    /// back to the forward start.
    /// </summary>
    private void CreateTrackData(Edge start, Edge end, int type, int rotTimes)
    {
        int relationAB = GetEdgeRelation(start, end);
        int relationBA = GetEdgeRelation(end, start);
        MAssert.Equal(type, relationAB, string.Empty);
        
        Vector3 offset = start.WorldPosition - end.WorldPosition;
        
        trackData[(int)start.Direction, (int)end.Direction, relationAB] = new TrackData(relationAB, Quaternion.Euler(Vector3.up * 60 * rotTimes), Vector3.zero);
        trackData[(int)end.Direction, (int)start.Direction, relationBA] = new TrackData(relationAB, Quaternion.Euler(Vector3.up * 60 * rotTimes), offset);
    }
    
    /// <summary>
    /// Players with isTeleportation set are skipped. For the rest, paths run from the HQ edges to
    /// this player's building edges, each step is drawn, and for each building edge a spline is
    /// built by walking predecessors back toward the HQ and then raised by trackHeight.
    /// </summary>
    private void UpdatePlayerTracks(PlayerType ePlayerType)
    {
        IPlayerClient player = mGame.playerClient(ePlayerType);
        
        // Never update the terraforming player
        if (player.isTeleportation())
        {
            return;
        }

        // Build the start and end edges (this way we can reference edges on non-owned tile with the same edge)
        List<Edge> starts = GetHQEdges(player);

        // May not have any building of this type yet
        if (buildingEdges.ContainsKey(ePlayerType))
        {
            // Find paths to the connected structures
            List<List<Edge>> paths = FindShortestPaths(starts, buildingEdges[ePlayerType]);

            // Some paths may share the same nodes, use a hash to resolve this
            Dictionary<int, Edge> edgeMap = new Dictionary<int, Edge>();
            
            // Each step of each path is drawn. Later paths begin where they join an earlier one,
            // so shared segments are not drawn twice.
            foreach (List<Edge> path in paths)
            {
                for (int i = 0; i < (path.Count - 1); i++)
                {
                    AddTrack(path[i], path[i + 1], ePlayerType);
                    
                    Edge next = path[i + 1];
                    Edge curr = path[i];
                    
                    // Ovewrite regardless, lowest element set last is longest chain (could be smarter)
                    edgeMap[next.ID] = curr;
                }
            }

            foreach (Edge end in buildingEdges[ePlayerType])
            {
                Spline spline = new Spline();

                Edge next = end;
                Edge curr;
                // Stops at an edge with no recorded predecessor: an HQ edge, or the building edge
                // itself if no path reached it, which leaves an empty spline.
                while (edgeMap.ContainsKey(next.ID))
                {
                    curr = edgeMap[next.ID]; // Back track one step
                    // The arguments are passed as (next, curr), so the spline runs from the
                    // building edge toward the HQ.
                    AddTrackNode(next, curr, spline);
                    next = curr;
                }
                
                // Shift up by height
                spline.Translate(new Vector3(0.0f, trackHeight, 0.0f));
                
                // Keep splines around for mesh and reference
                trackSplines[end.ID] = spline;
            }
        }
    }
    
	// Performs A* with euclidian heuristic, even though it is not really A*, just slower BFS with priority queue
    // DOES NOT FIND paths that are effectively equal to ending points
	private static List<List<Edge>> FindShortestPaths(List<Edge> starts, List<Edge> ends)
	{
        // Using a priority queue to find the most efficient tiles to search
        PriorityQueue<Edge> edgeQueue = new PriorityQueue<Edge>();

        // Save which nodes that we haven't already visited
        HashSet<Edge> endNodeList = new HashSet<Edge>(ends);
        
        // Keep track of shortest paths
        List<List<Edge>> paths = new List<List<Edge>>();

        // Node specific book-keeping
        Dictionary<Edge, int> edgeDistances = new Dictionary<Edge, int>();
        // The queue is ordered by distance, and each step adds 1. With no start edges the queue
        // stays empty and no paths are returned, so starts[0] is never read. Ends that are never
        // reached are simply missing from the result.
        Dictionary<Edge, Edge> previousEdges = new Dictionary<Edge, Edge>();

        // Set up the initial edges
        for (int i = 0; i < starts.Count; i++)
        {
            AddEdgeNode(edgeQueue, edgeDistances, previousEdges, starts[i], 0, null);
        }

        // Loop until queue is empty, checking if we have removed all of the end nodes
        while (!edgeQueue.IsEmpty())
        {
            Edge currEdge = edgeQueue.Dequeue();
            // An edge can sit in the queue more than once; this reads its latest distance, not the
            // one it was queued with.
            int currEdgeDistance = edgeDistances[currEdge];

            if (endNodeList.Contains(currEdge))
            {
                // Set up the shortest path
                List<Edge> path = TraversePath(currEdge, previousEdges);
                for (int i = 1; i < path.Count; i++)
                {
                    // Re-queueing the path's edges at distance 0 with no predecessor makes them
                    // new sources. TraversePath for a later end then stops where that path joins
                    // this one.
                    AddEdgeNode(edgeQueue, edgeDistances, previousEdges, path[i], 0, null);
                }

                // Record the shortest path
                paths.Add(path);

                // Remove connecting node from the list we are looking for
                endNodeList.Remove(currEdge);
                if (endNodeList.Count == 0)
                {
                    break;
                }
            }

            // Neighbours are expanded even from a building edge that was just reached, so a path
            // can run through it to another building.
            foreach (Edge connectedEdge in currEdge.GetConnectedEdges())
            {
                int dist = currEdgeDistance + 1;

                // Check player owner first because they only want to build tracks over their own tiles'
                // Also check if the current distance is shorter  
                if (connectedEdge.ParentTile.getOwner() == starts[0].ParentTile.getOwner())
                {
                    if ((!edgeDistances.ContainsKey(connectedEdge)) || (dist < edgeDistances[connectedEdge]))
                    {
                        AddEdgeNode(edgeQueue, edgeDistances, previousEdges, connectedEdge, dist, currEdge);
                    }
                }
            }
        }

        return paths;
	}

    /// <summary>
    /// Follows predecessor links until one is null, then reverses. Example: with {C: B, B: A, A:
    /// null}, starting at C gives [A, B, C].
    /// </summary>
    private static List<Edge> TraversePath(Edge start, Dictionary<Edge, Edge> previousEdges)
    {
        List<Edge> list = new List<Edge>();
        for (Edge curr = start; curr != null; curr = previousEdges[curr])
        {
            list.Add(curr);
        }
        list.Reverse();

        return list;
    }

    // Make sure we use this method to add path and keep the book-keeping dictionaries informed
    private static void AddEdgeNode(PriorityQueue<Edge> edgeQueue, Dictionary<Edge, int> edgeDistances, Dictionary<Edge, Edge> previousEdges, Edge edge, int distance, Edge previousEdge)
    {
        // Queue entries from an earlier, longer distance are not removed; the dictionaries always
        // hold the latest distance and predecessor.
        edgeQueue.Enqueue(edge, distance);
        edgeDistances[edge] = distance;
        previousEdges[edge] = previousEdge;
    }

    /// <summary>
    /// Clears this category's markers each call, then picks the edge of the hovered tile nearest
    /// the ray hit in 2D. It draws that edge green, its shared edge blue and its connected edges
    /// red.
    /// </summary>
    private void DebugMouseOver()
    {
        APP.DebugUtils.ClearCategory(DebugCategory.DC_TRACKS);

        ITileClient mouseTile = null;
        Vector3 mouseVec = Vector3.zero;
        if (mGame != null)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                int iTileID = TileClient.IDFromWorldPosition(hit.point, mGame);
                mouseTile = mGame.tileClient(iTileID);
                mouseVec = hit.point;
            }
        }

        if (mouseTile != null)
        {
            Edge mouseEdge = null;
            for (DirectionType direction = DirectionType.NW; direction < DirectionType.NUM_TYPES; direction++)
            {
                Edge edge = GetEdge(mouseTile, direction);
                if ((mouseEdge == null) || (Utils.getDistanceSquared2D(mouseVec, edge.WorldPosition) < Utils.getDistanceSquared2D(mouseVec, mouseEdge.WorldPosition)))
                {
                    mouseEdge = edge;
                }
            }

            APP.DebugUtils.AddSphere(DebugCategory.DC_TRACKS, mouseEdge.WorldPositionInset, 2, Color.green);

            if (mouseEdge.GetSharedEdge() != null)
            {
                APP.DebugUtils.AddSphere(DebugCategory.DC_TRACKS, mouseEdge.GetSharedEdge().WorldPositionInset, 1, Color.blue);
            }

            foreach (Edge connectedEdge in mouseEdge.GetConnectedEdges())
            {
                APP.DebugUtils.AddSphere(DebugCategory.DC_TRACKS, connectedEdge.WorldPositionInset, 1, Color.red);
            }
        }
    }
}

/// <summary>
/// One cell of the track table: the template index, its rotation, and the offset added to the start
/// edge's position.
/// </summary>
public class TrackData
{
    public int trackType;
    public Quaternion rotation;
    public Vector3 offset;
    public TrackData(int type, Quaternion tRotation, Vector3 tOffset)
    {
        trackType = type;
        rotation = tRotation;
        offset = tOffset;
    }
}

// Globals
static class TracksTemp
{
    /// <summary>
    /// Its length of four sizes the per-type arrays, and it has to match the four relation values
    /// and the four template splines built in CreateBaseTracks.
    /// </summary>
    public static string[] TRACK_TYPES = new string[] {
        "Tracks/YTrack",
        "Tracks/CurveTrack",
        "Tracks/EndTrack1",
        "Tracks/EndTrack2"
    };
}
