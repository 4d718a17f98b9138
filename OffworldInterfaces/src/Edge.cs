/*
 * Names each tile side by tile ID and direction and answers the position and connectivity
 * questions used when laying track. Edges are fetched through TrackRenderer.GetEdge, which the
 * class also calls to reach neighbouring edges on the same tile and across the shared border.
 * GetConnectedEdges builds and caches the group of edges a curve may join, while HasTrack is a
 * plain flag set and cleared by callers. EdgeIDFromTile is a separate static numbering that
 * renames directions above 2 from the neighbouring tile's side.
 */
using System.Collections.Generic;
using UnityEngine;
using OffworldInterfaces;

// Edge represents a single edge on a TileClient in rectilinear, hexagonal, or any other coordinate system.
// These edges define vertices on the tile which will be used to render Track on the tile, as well as perform logic on the tile.
public class Edge
{
  private TrackRenderer mTrackRenderer;
  private int mID = -1;
  private ITileClient mParentTile;
  private OffworldInterfaces.DirectionType mDirection = OffworldInterfaces.DirectionType.NONE;
  private bool mHasTrack;

  //list of edges that act as if they belong to this same tile, and that all connect to eachother
  //this grouping is used when determining edge-to-edge connectivity for supporting continuous curves when laying track
  private List<Edge> connectedEdges = new List<Edge>();

  public Edge(ITileClient tile, DirectionType direction, TrackRenderer trackRenderer)
  {
    this.mParentTile = tile;
    this.mDirection = direction;
    // Six IDs per tile, one per direction; tile 7 with direction 2 gets 44.
    this.mID = tile.getID() * 6 + (int)direction;
    this.mTrackRenderer = trackRenderer;
  }

  public int ID
  {
    get
    {
      return this.mID;
    }
  }

  public ITileClient ParentTile
  {
    get
    {
      return this.mParentTile;
    }
  }

  public DirectionType Direction
  {
    get
    {
      return this.mDirection;
    }
  }

  public UnityEngine.Vector3 WorldPosition
  {
    get
    {
      // 0.49 of this direction's adjacent-tile offset; the inset variant below uses 0.35, placing
      // its point nearer the tile's centre.
      return this.mParentTile.getWorldPosition() + TileClient.getAdjacentTileOffset(this.mDirection) * 0.49f;
    }
  }

  public UnityEngine.Vector3 WorldPositionInset
  {
    get
    {
      return this.mParentTile.getWorldPosition() + TileClient.getAdjacentTileOffset(this.mDirection) * 0.35f;
    }
  }

  public bool HasTrack
  {
    get
    {
      return this.mHasTrack;
    }
  }

  public Quaternion GetEdgeRotation()
  {
    if (this.mParentTile != null && this.mDirection != DirectionType.NONE)
    {
      return TileClient.getEdgeRotation(this.mDirection);
    }
    return Quaternion.identity;
  }

  public Edge GetSharedEdge()
  {
    // Returns null at the map border, where there is no neighbouring tile.
    ITileClient adjacentTile = AppMain.gApp.gameClient().mapClient().tileClientAdjacent(this.mParentTile, this.mDirection);
    if (adjacentTile == null)
      return null;
    DirectionType adjacentDirection = Utils.directionOpposite(this.mDirection);
    return this.mTrackRenderer.GetEdge(adjacentTile, adjacentDirection);
  }

  public List<Edge> GetConnectedEdges()
  {
    // Built on the first call and cached, so later calls return the same list object.
    if (this.connectedEdges.Count == 0)
    {
      DirectionType edgeDirectionLeft = Utils.wrapDirection(this.mDirection, -1);
      DirectionType edgeDirectionRight = Utils.wrapDirection(this.mDirection, 1);
      Edge edgeLeft = this.mTrackRenderer.GetEdge(this.mParentTile, edgeDirectionLeft);
      Edge edgeRight = this.mTrackRenderer.GetEdge(this.mParentTile, edgeDirectionRight);
      Edge edgeShared = GetSharedEdge();
      Edge edgeSharedLeft = edgeLeft.GetSharedEdge();
      Edge edgeSharedRight = edgeRight.GetSharedEdge();

      // Order: the two neighbours on this tile, then the two beside the shared edge on the other
      // tile, then, for each side neighbour, its shared edge and that edge's next neighbour
      // turning the same way.
      this.connectedEdges.Add(edgeLeft);
      this.connectedEdges.Add(edgeRight);
      if (edgeShared != null)
        edgeShared.AddConnectedTileEdges(this.connectedEdges);

      if (edgeSharedLeft != null)
      {
        this.connectedEdges.Add(edgeSharedLeft);
        this.connectedEdges.Add(this.mTrackRenderer.GetEdge(edgeSharedLeft.ParentTile, Utils.wrapDirection(edgeSharedLeft.Direction, -1)));
      }

      if (edgeSharedRight != null)
      {
        this.connectedEdges.Add(edgeSharedRight);
        this.connectedEdges.Add(this.mTrackRenderer.GetEdge(edgeSharedRight.ParentTile, Utils.wrapDirection(edgeSharedRight.Direction, 1)));
      }
    }
    return this.connectedEdges;
  }

  /// <summary>
  /// Private, but callable on edgeShared because C# access is per class; appends this edge's two
  /// neighbours on its own tile to the caller's list.
  /// </summary>
  private void AddConnectedTileEdges(List<Edge> connectedEdges)
  {
    DirectionType edgeDirectionLeft = Utils.wrapDirection(this.mDirection, -1);
    DirectionType edgeDirectionRight = Utils.wrapDirection(this.mDirection, 1);
    connectedEdges.Add(this.mTrackRenderer.GetEdge(this.mParentTile, edgeDirectionLeft));
    connectedEdges.Add(this.mTrackRenderer.GetEdge(this.mParentTile, edgeDirectionRight));
  }

  public void AddTrack()
  {
    this.mHasTrack = true;
  }

  public void ClearTracks()
  {
    this.mHasTrack = false;
  }

  public static int EdgeIDFromTile(ITileClient tile, OffworldInterfaces.DirectionType edgeDirection)
  {
    ITileClient targetTile = tile;
    OffworldInterfaces.DirectionType targetDirection = edgeDirection;
    float maxY = tile.getWorldPosition().y;

    ITileClient neighbour = null;
    // Directions above 2 are renamed from the neighbouring tile's side using the opposite
    // direction; at the map border the tile keeps its own direction.
    if ((int)targetDirection > 2)
    {
      neighbour = AppMain.gApp.gameClient().mapClient().tileClientAdjacent(tile, targetDirection);
    }
    if (neighbour != null)
    {
      targetTile = neighbour;
      targetDirection = Utils.directionOpposite(edgeDirection);
      if (neighbour.getWorldPosition().y > maxY)
        maxY = neighbour.getWorldPosition().y;
    }

    UnityEngine.Vector3 worldPosition = targetTile.getWorldPosition() + TileClient.getAdjacentTileOffset(targetDirection) * 0.5f;
    worldPosition.y = maxY;
    // Three slots per tile in row-major order; x 2, y 1 on a map 10 wide with direction 1 gives
    // (1*10+2)*3+1 = 37.
    int id = (targetTile.getY() * AppMain.gApp.gameClient().getMapWidth() + targetTile.getX()) * 3 + (int)targetDirection;
    return id;
  }
}
