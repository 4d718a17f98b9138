/*
 * Draws fog of war by writing each tile's visibility for the active player into a texture with one
 * pixel per tile and passing it to a destination mesh's material. A projector and a mesh camera
 * are set up alongside that mesh. The projector, camera, texture and both meshes are built
 * together on the first Update that finds tiles, which the constructor already tries. Each Update
 * eases pixels toward their target level unless a per-tile delay is running. SetScannedTile sets
 * those delays and spawns an animated scanning mesh, and ClearScannedTiles removes the spawned
 * meshes and zeroes the delays.
 */
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

public class FogOfWarRenderer
{
  public FogOfWarRenderer(IGameClient game)
  {
    this.APP = AppMain.gApp;
    this.game = game;

    // Create the root game object.
    this.parentContainer = new GameObject("FogOfWar");

    // Builds everything at once if the map already has tiles; otherwise the first later Update
    // that finds tiles does it.
    this.Update();
  }

  public GameObject Container
  {
    get { return this.parentContainer; }
  }

  public bool Visible
  {
    get
    {
      return this.parentContainer.activeSelf;
    }
    set
    {
      this.parentContainer.SetActive(value);
    }
  }

  public void Update()
  {
    if (game.mapClient().numTiles() == 0)
    {
      return;
    }

    this.UpdateFogOfWar();
  }

  private void UpdateFogOfWar()
  {
    // The projector doubles as the built-once flag: every object below is created together on the
    // first pass.
    if (this.projector == null)
    {
      //create visibility texture
      this.visibilityTexture = new Texture2D(game.getMapWidth(), game.getMapHeight(), TextureFormat.RGBA32, false, true);
      this.visibilityTexture.filterMode = FilterMode.Point;
      this.visibilityTexture.wrapMode = TextureWrapMode.Clamp;

      // One pixel and one delay per tile, each starting at level 0 with no delay.
      this.pixels = Enumerable.Repeat(new Color(0f, 0f, 0f, 0f), visibilityTexture.width * visibilityTexture.height).ToArray();
      this.pixelDelays = Enumerable.Repeat(0f, this.pixels.Length).ToArray();
      this.projector = CreateProjector(this.parentContainer, this.game);
      this.meshCamera = CreateMeshCamera(this.parentContainer, this.projector.transform);
      MQuadTileRenderScript fogScript = this.projector.GetComponent<MQuadTileRenderScript>();
      this.destinationMesh = CreateDestinationMesh("FogOfWarMesh", this.parentContainer, this.game,
                                                        this.meshCamera.GetComponent<Camera>().cullingMask,
                                                        fogScript.destinationMeshMaterial);
      this.scanningMesh = CreateScanningMesh("ScanningMesh", this.parentContainer, this.game,
                                                        this.meshCamera.GetComponent<Camera>().cullingMask,
                                                        fogScript.destinationMeshMaterial);
    }

    MQuadTileRenderScript fogOfWarScript = this.projector.GetComponent<MQuadTileRenderScript>();

    // Target level for each VisibilityType, indexed by its integer value; the same three levels
    // are drawn into the scanning texture.
    float[] visibilityValues = new float[3];
    visibilityValues[0] = 0.0f;
    visibilityValues[1] = 0.5f;
    visibilityValues[2] = 1.0f;

    // Unscaled time keeps fades and delays running while Time.timeScale is 0. For example,
    // fadeSpeed 2 at 0.02 s per frame moves a pixel 0.04 per frame, so a full change from 0 to 1
    // takes 25 frames, half a second.
    float lerpSpeed = Time.unscaledDeltaTime * fogOfWarScript.fadeSpeed;
    float deltaTime = Time.unscaledDeltaTime;
    PlayerType playerType = this.APP.getActivePlayer();
    for (int i = 0; i < this.game.mapClient().numTiles(); i++)
    {
      ITileClient tile = this.game.tileClient(i);
      VisibilityType visibility = tile.getVisibility(playerType);

      float targetVisibility = visibilityValues[(int)visibility];

      //decrement pixel's delay, clamped at zero
      this.pixelDelays[i] = Mathf.Max(pixelDelays[i] - deltaTime, 0f);

      //if the delay is over, move pixel toward its target at the lerpSpeed rate
      if (pixelDelays[i] == 0f)
      {
        // All four channels are kept equal to the red one.
        this.pixels[i].r = Mathf.MoveTowards(this.pixels[i].r, targetVisibility, lerpSpeed);
        this.pixels[i].g = this.pixels[i].r;
        this.pixels[i].b = this.pixels[i].r;
        this.pixels[i].a = this.pixels[i].r;
      }
    }
    // The tile index is the pixel index, so with SetPixels' row-major order tile i lands at column
    // i mod mapWidth, row i div mapWidth.
    this.visibilityTexture.SetPixels(pixels, 0);
    this.visibilityTexture.Apply();
    this.destinationMesh.GetComponent<Renderer>().material.SetTexture("_FogTexture", this.visibilityTexture);
    this.destinationMesh.GetComponent<Renderer>().material.SetVector("_FogTextureSize", ShaderUtilities.GetSizeVector(this.visibilityTexture));

    UnityEngine.Vector3 cornerPos = this.game.tileClient(0).getWorldPosition();
    UnityEngine.Vector3 diagonalPos = this.game.tileClient(this.game.mapClient().numTiles() - 1).getWorldPosition();
    // Bounds run from the first tile's position to the last tile's, padded by 8.66 in x and 5 in z
    // on each side.
    this.projector.GetComponent<Renderer>().material.SetVector("_MapDimensions", new UnityEngine.Vector4(cornerPos.x - 8.66f,
                                                                                                         cornerPos.z - 5f,
                                                                                                         diagonalPos.x + 8.66f,
                                                                                                         diagonalPos.z + 5f));
  }

  // Tells the FOW Renderer to animate one instance of scanning mesh on a given tile.
  public void SetScannedTile(ITileClient tile)
  {
    // y is zeroed to match the template, whose vertices were built flat at y 0.
    Vector3 scanningMeshPosition = tile.getWorldPosition();
    scanningMeshPosition.y = 0f;
    // Copies the inactive template, so each scan is a separate animated object while the template
    // stays hidden.
    GameObject scanningMeshInstance = UnityEngine.Object.Instantiate(this.scanningMesh, scanningMeshPosition, UnityEngine.Quaternion.identity) as GameObject;
    scanningMeshInstance.SetActive(true);
    scanningMeshInstance.transform.parent = this.scanningMesh.transform.parent;

    // Animate scanning mesh and set each tile's delay based on distance from source tile.
    var anim = scanningMeshInstance.AddComponent<ScanningMeshAnimation>();
    int scanRange = this.APP.gameClient().outerScanRange();
    foreach (ITileClient tileClient in this.APP.gameClient().tileClientRangeIterator(tile, scanRange))
    {
      // Pixels within the outer scan range hold their current level until this delay runs out,
      // then resume fading in UpdateFogOfWar.
      pixelDelays[tileClient.getID()] = anim.expandingTimeDelay;
    }
  }

  public void ClearScannedTiles()
  {
    // Includes inactive children; the template has no ScanningMeshAnimation, so it is not
    // destroyed here.
    ScanningMeshAnimation[] scanningMeshes = this.parentContainer.GetComponentsInChildren<ScanningMeshAnimation>(true);
    foreach (var scanningMesh in scanningMeshes)
    {
      UnityEngine.Object.Destroy(scanningMesh.gameObject);
    }
    // Zeroed delays let every pixel move toward its target again on the next Update.
    for (int i = 0; i < pixelDelays.Length; i++)
    {
      pixelDelays[i] = 0f;
    }
  }

  private static GameObject CreateProjector(GameObject container, IGameClient game)
  {
    // One extra column and row on each side of the terrain.
    int numColumns = game.getTerrainWidth() + 2;
    int numRows = game.getTerrainHeight() + 2;
    float centerX = 0f;
    float centerZ = 0f;

    GameObject projector = AppMain.gApp.RenderManager.SpawnAsset(
      AppMain.gApp.infos().Globals.ASSET_PATH_FOG_OF_WAR_PROJECTOR,
      Vector3.zero,
      container);
    // The footprint is 8.66 per column by 7.5 per row and 300 high, placed at height 100 above the
    // container origin.
    projector.transform.localScale = new Vector3(8.66f * numColumns, 300f, 7.5f * numRows);
    projector.transform.localPosition = new Vector3(centerX, 100f, centerZ);
    return projector;
  }

  private static GameObject CreateDestinationMesh(
            string meshName, GameObject container, IGameClient game,
            LayerMask layerMask, Material material)
  {
    int mapWidth = game.getMapWidth();
    int mapHeight = game.getMapHeight();
    int terrainWidth = game.getTerrainWidth();
    int terrainHeight = game.getTerrainHeight();

    // One vertex per terrain cell, laid out row by row.
    int numVertices = terrainWidth * terrainHeight;
    Vector3[] vertices = new Vector3[numVertices];
    Color32[] colors = new Color32[numVertices];

    // Assign column and row values, clamped to the map, to color's r and g channels, respectively.
    int vertexIndex = 0;
    for (int row = 0; row < terrainHeight; ++row)
    {
      for (int column = 0; column < terrainWidth; ++column)
      {
        // Terrain cells are shifted by 4 against map tiles and clamped, so cells outside the map
        // reuse the nearest edge tile; with mapWidth 30, column 2 gives 0, column 10 gives 6 and
        // column 40 gives 29.
        int clampedColumn = Mathf.Clamp(column - 4, 0, mapWidth - 1);
        int clampedRow = Mathf.Clamp(row - 4, 0, mapHeight - 1);

        vertices[vertexIndex] = TileClient.getTerrainPosition2D(column, row, game);
        // Column and row are stored in r and g as bytes, so each must fit in 0–255.
        colors[vertexIndex] = new Color32((byte)clampedColumn, (byte)clampedRow, 0, 0);
        vertexIndex++;
      }
    }
    // Checks that the loops filled every vertex exactly once.
    MAssert.Equal(vertexIndex, numVertices, string.Empty);

    var mesh = MeshUtilities.CreateQuadMesh(vertices, colors);

    var gameObject = new GameObject(meshName);
    gameObject.AddComponent<MeshRenderer>();
    gameObject.AddComponent<MeshFilter>();
    gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
    gameObject.GetComponent<Renderer>().material = new Material(material);
    gameObject.transform.parent = container.transform;
    gameObject.layer = RenderUtilities.GetFirstLayer(layerMask);
    return gameObject;
  }

  private static GameObject CreateScanningMesh(
            string meshName, GameObject container, IGameClient game,
            LayerMask layerMask, Material material)
  {
    // Only the first three pixels of row 0 are set, to levels 0, 0.5 and 1, the same values as
    // visibilityValues.
    Texture2D scanningTexture = new Texture2D(4, 4, TextureFormat.RGBA32, false, true);
    scanningTexture.filterMode = FilterMode.Point;
    scanningTexture.wrapMode = TextureWrapMode.Clamp;
    scanningTexture.SetPixel(0, 0, new Color(0f, 0f, 0f, 0f));
    scanningTexture.SetPixel(1, 0, new Color(0.5f, 0.5f, 0.5f, 0.5f));
    scanningTexture.SetPixel(2, 0, new Color(1f, 1f, 1f, 1f));
    scanningTexture.Apply();

    int innerScanRange = game.innerScanRange();
    int outerScanRange = game.outerScanRange();
    // The range iterator below must yield 1 + 6 × (1 + … + range) tiles, as the assert checks;
    // range 3 gives 37.
    int numVertices = Enumerable.Sum(Enumerable.Range(1, outerScanRange)) * 6 + 1;
    ITileClient tileClient = game.mapClient().tileClientGrid(game.getMapWidth() / 2, game.getMapHeight() / 2); 
    Vector3[] vertices = new Vector3[numVertices];
    Color32[] colors = new Color32[numVertices];

    //  Iterate through all the visible tiles, and assign the inner and outer shapes
    //  of the scan to different colors, so that we can animate them individually in the shader.
    int vertexIndex = 0;
    foreach (ITileClient tileClient2 in game.tileClientRangeIterator(tileClient, outerScanRange))
    {
      // Positions are stored relative to the map's centre tile, so an instance can be moved to any
      // tile by its transform.
      Vector3 newVertexWorldPosition = tileClient2.getWorldPosition() - tileClient.getWorldPosition();
      newVertexWorldPosition.y = 0f;
      vertices[vertexIndex] = newVertexWorldPosition;
      int d = Utils.stepDistanceTile(tileClient, tileClient2);
      // With inner range 1 and outer range 3, the centre and its ring get 2 and the two outer
      // rings get 1.
      int r = d <= innerScanRange ? 2 : 1;
      int g = 0;
      colors[vertexIndex] = new Color32((byte)r, (byte)g, 0, 0);
      vertexIndex++;
    }
    MAssert.Equal(vertexIndex, numVertices, string.Empty);

    var mesh = MeshUtilities.CreateQuadMesh(vertices, colors);

    var gameObject = new GameObject(meshName);
    gameObject.AddComponent<MeshRenderer>();
    gameObject.AddComponent<MeshFilter>();
    gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
    gameObject.GetComponent<Renderer>().material = new Material(material);
    gameObject.GetComponent<Renderer>().material.SetTexture("_FogTexture", scanningTexture);
    gameObject.GetComponent<Renderer>().material.SetVector("_FogTextureSize", ShaderUtilities.GetSizeVector(scanningTexture));
    gameObject.transform.parent = container.transform;
    gameObject.layer = RenderUtilities.GetFirstLayer(layerMask);
    // Kept inactive as the template that SetScannedTile copies.
    gameObject.SetActive(false);
    return gameObject;
  }

  private static GameObject CreateMeshCamera(GameObject container, Transform projectorTransform)
  {
    GameObject gameObject = AppMain.gApp.RenderManager.SpawnAsset(
        AppMain.gApp.infos().Globals.ASSET_PATH_FOG_OF_WAR_CAMERA,
        Vector3.zero,
        container);

    MAssert.NotNull(gameObject.GetComponent<Camera>(), string.Empty);
    MAssert.NotNull(gameObject.GetComponent<Camera>().targetTexture, string.Empty);

    float width = projectorTransform.localScale.x;
    float height = projectorTransform.localScale.z;
    Vector3 cameraPosition = projectorTransform.localPosition;
    // The camera sits at half its far clip distance, above the projector's x and z.
    cameraPosition.y = gameObject.GetComponent<Camera>().farClipPlane / 2.0f;
    // Orthographic size is half the view height, so this and the aspect make the view match the
    // projector's x-by-z footprint.
    gameObject.GetComponent<Camera>().orthographicSize = height / 2.0f;
    gameObject.GetComponent<Camera>().aspect = width / height;
    gameObject.transform.localPosition = cameraPosition;
    return gameObject;
  }

  private AppMain APP;
  private IGameClient game;
  private GameObject parentContainer;
  private GameObject projector;
  private Texture2D visibilityTexture;
  private GameObject meshCamera;
  private GameObject destinationMesh;
  private GameObject scanningMesh;
  /// <summary>
  /// Per-tile level and remaining hold time, both indexed by tile index.
  /// </summary>
  private Color[] pixels;
  private float[] pixelDelays;
}
