using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Client copy of the map: the tiles of the match and the terrain grid, which reaches
/// TERRAIN_BORDER entries past the map on each side. Tile (x, y) has ID y * width + x; terrain
/// entry (x, y) has ID y * terrainWidth + x.
/// </summary>
public class MapClient : IMapClient
{
	public const int TERRAIN_BORDER = 4;

	protected IGameClient mGame = null;
	protected IInfos mInfos = null;
	protected GameSettings mSettings = null;
	protected int miWidth;
	protected int miHeight;
	protected int miMapLatitude;
	protected List<TerrainInfo> maTerrainInfos = new List<TerrainInfo>();
	protected List<ITileClient> maTiles = new List<ITileClient>();
	protected List<float> mafTerrainThickness = new List<float>();

	public MapClient() { }

	/// <summary>
	/// The map of a match: the terrain grid and a client tile for every map cell, which the
	/// server's tile messages then fill.
	/// </summary>
	public void initClient(IGameClient pGame)
	{
		mGame = pGame;
		initClient(pGame.infos(), pGame.gameSettings());
		maTiles = Enumerable.Range(0, numTiles()).Select(i => (ITileClient)new TileClient(pGame)).ToList();
	}

	public void initClient(IInfos pInfos, GameSettings pSettings)
	{
		mInfos = pInfos;
		mSettings = pSettings;
		miWidth = pSettings.miWidth;
		miHeight = pSettings.miHeight;
		makeTerrainInfos();
	}

	protected void makeTerrainInfos()
	{
		maTerrainInfos = Enumerable.Range(0, numTerrains()).Select(i => new TerrainInfo((TerrainType)0, (HeightType)0, (WindType)0, IceType.NONE)).ToList();
	}

	/// <summary>
	/// The tiles travel only in a save or a rebuild; on the network each dirty tile is sent on its
	/// own (MNetwork.writeDirtyGame).
	/// </summary>
	void SerializeClient(object stream, bool bLoadSave, bool bRebuildingServer)
	{
		SimplifyIO.Data(stream, ref miMapLatitude, "MapLatitude");
		SimplifyIOGame.TerrainData(stream, ref maTerrainInfos);
		int iNumThicknesses = mafTerrainThickness.Count;
		SimplifyIO.Data(stream, ref iNumThicknesses, "NumTerrainThicknesses");
		if (stream is BinaryReader)
		{
			mafTerrainThickness = Enumerable.Repeat(0f, iNumThicknesses).ToList();
		}
		for (int i = 0; i < iNumThicknesses; i++)
		{
			float fThickness = mafTerrainThickness[i];
			SimplifyIO.Data(stream, ref fThickness, "TerrainThickness");
			mafTerrainThickness[i] = fThickness;
		}
		if (bLoadSave || bRebuildingServer)
		{
			SimplifyIOGame.Data(stream, ref maTiles, mGame, "Tiles", bLoadSave, bRebuildingServer);
		}
	}

	public void writeClientValues(BinaryWriter stream, bool bLoadSave, bool bRebuildingServer)
	{
		SerializeClient(stream, bLoadSave, bRebuildingServer);
	}
	public void readClientValues(BinaryReader stream, bool bLoadSave, bool bRebuildingServer)
	{
		SerializeClient(stream, bLoadSave, bRebuildingServer);
	}

	public IInfos infos()
	{
		return mInfos;
	}
	public GameSettings settings()
	{
		return mSettings;
	}
	public bool tilesAreDirty()
	{
		return maTiles.Any(pTile => ((TileClient)pTile).isAnyDirty());
	}
	public int getMapLatitude()
	{
		return miMapLatitude;
	}
	public void setMapLatitude(int iNewValue)
	{
		miMapLatitude = iNewValue;
	}
	/// <summary>
	/// Gives each height layer's face its own thickness, from three quarters to five quarters of
	/// a height step, drawn from the match's seed.
	/// </summary>
	public void randomizeTerrainThicknesses()
	{
		Random pRandom = new Random(mSettings.miSeed);
		mafTerrainThickness = Enumerable.Range(0, (int)infos().heightsNum()).Select(i => TileClient.HEIGHT_STEP * (75 + pRandom.Next(51)) / 100f).ToList();
	}
	public float getTerrainThickness(HeightType eHeight)
	{
		return mafTerrainThickness[(int)eHeight];
	}
	/// <summary>
	/// Height of the top of the layer eHeight, where its tiles stand (TileClient.getHeightOffset):
	/// the thicknesses only shape the faces of the layers.
	/// </summary>
	public float getPlateauHeight(HeightType eHeight)
	{
		return TileClient.getHeightOffset(eHeight);
	}

	public int getMapWidth()
	{
		return miWidth;
	}
	public int getMapLength()
	{
		return miHeight;
	}
	public int numTiles()
	{
		return getMapWidth() * getMapLength();
	}
	// null for an id off the map (-1 from TileClient.IDFromWorldPosition), as the mouse-over callers take it
	public ITileClient tileClient(int iID)
	{
		return (iID >= 0 && iID < maTiles.Count) ? maTiles[iID] : null;
	}
	public List<ITileClient> tileClientAll()
	{
		return maTiles;
	}
	/// <summary>
	/// Null off the map.
	/// </summary>
	public ITileClient tileClientGrid(int iX, int iY)
	{
		if (iX < 0 || iY < 0 || iX >= getMapWidth() || iY >= getMapLength())
		{
			return null;
		}
		return maTiles[iY * getMapWidth() + iX];
	}
	public ITileClient tileClientAdjacent(ITileClient pTile, DirectionType eDirection)
	{
		return tileClientGrid(pTile.getX() + Utils.directionOffsetX(eDirection, pTile.getY()), pTile.getY() + Utils.directionOffsetY(eDirection));
	}

	public int getTerrainWidth()
	{
		return getMapWidth() + 2 * TERRAIN_BORDER;
	}
	public int getTerrainLength()
	{
		return getMapLength() + 2 * TERRAIN_BORDER;
	}
	public int numTerrains()
	{
		return getTerrainWidth() * getTerrainLength();
	}
	public TerrainInfo terrainInfo(int iID)
	{
		return maTerrainInfos[iID];
	}
	public TerrainInfo terrainInfoGrid(int iX, int iY)
	{
		return terrainInfo(terrainInfoIDGrid(iX, iY));
	}
	public int terrainInfoIDGrid(int iX, int iY)
	{
		return iY * getTerrainWidth() + iX;
	}
	public int getTerrainInfoX(int iID)
	{
		return iID % getTerrainWidth();
	}
	public int getTerrainInfoY(int iID)
	{
		return iID / getTerrainWidth();
	}
	public List<TerrainInfo> terrainInfoAll()
	{
		return maTerrainInfos;
	}
}
