using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Makes the terrain of a match (read from a map file or generated from the seed), its ice, wind
/// and resources, and places craters; the map editor uses it without a game.
///
/// The terrain stages draw from their own generator, seeded from the settings' seed and the stage,
/// so a seed always gives the same map; resources and later changes draw from the game's random
/// state, which saves and replays keep.
/// </summary>
public class TerrainGenerator
{
	const string CRATER_PRESETS_PATH = "Terrain/CraterPresets";

	const int SEED_TERRAIN = 1;
	const int SEED_CRATERS = 2;
	const int SEED_ICE = 3;
	const int SEED_WIND = 4;

	public TerrainGenerator() { }

	static System.Random stageRandom(IMapClient pMap, int iStage)
	{
		return new System.Random(unchecked(pMap.settings().miSeed * 31 + iStage));
	}

	static TerrainType terrainType(IMapClient pMap, string zType)
	{
		return pMap.infos().getType<TerrainType>(zType, false);
	}

	/// <summary>
	/// Terrain entry (iX, iY) exists.
	/// </summary>
	static bool onGrid(IMapClient pMap, int iX, int iY)
	{
		return iX >= 0 && iY >= 0 && iX < pMap.getTerrainWidth() && iY < pMap.getTerrainLength();
	}

	/// <summary>
	/// The terrain entries within iRadius steps of (iX, iY).
	/// </summary>
	static IEnumerable<TerrainInfo> terrainRange(IMapClient pMap, int iX, int iY, int iRadius)
	{
		for (int iLoopY = iY - iRadius; iLoopY <= iY + iRadius; iLoopY++)
		{
			for (int iLoopX = iX - iRadius - 1; iLoopX <= iX + iRadius + 1; iLoopX++)
			{
				if (onGrid(pMap, iLoopX, iLoopY) && Utils.stepDistance(iX, iY, iLoopX, iLoopY) <= iRadius)
				{
					yield return pMap.terrainInfoGrid(iLoopX, iLoopY);
				}
			}
		}
	}

	/// <summary>
	/// The neighbours of terrain entry (iX, iY) that exist.
	/// </summary>
	static IEnumerable<TerrainInfo> terrainAdjacent(IMapClient pMap, int iX, int iY)
	{
		for (DirectionType eDirection = 0; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			int iLoopX = iX + Utils.directionOffsetX(eDirection, iY);
			int iLoopY = iY + Utils.directionOffsetY(eDirection);
			if (onGrid(pMap, iLoopX, iLoopY))
			{
				yield return pMap.terrainInfoGrid(iLoopX, iLoopY);
			}
		}
	}

	static void resetTerrain(IMapClient pMap)
	{
		TerrainType eNormal = terrainType(pMap, "TERRAIN_NORMAL");
		foreach (TerrainInfo pTerrain in pMap.terrainInfoAll())
		{
			pTerrain.Terrain = eNormal;
			pTerrain.Height = HeightType.HexFlatGround;
			pTerrain.Ice = IceType.NONE;
			pTerrain.CraterChunkID = -1;
			pTerrain.CraterChunkDir = DirectionType.E;
			pTerrain.IsCrater = 0;
		}
	}

	/// <summary>
	/// A resource level above none, the poorer levels the likelier: level L of N levels weighs
	/// N - L.
	/// </summary>
	static ResourceLevelType randomLevel(System.Random pRandom, IInfos pInfos)
	{
		int iNum = (int)pInfos.resourceLevelsNum();
		int iRoll = pRandom.Next((iNum - 1) * iNum / 2);
		for (int iLevel = 1; iLevel < iNum; iLevel++)
		{
			iRoll -= iNum - iLevel;
			if (iRoll < 0)
			{
				return (ResourceLevelType)iLevel;
			}
		}
		return (ResourceLevelType)(iNum - 1);
	}

	/// <summary>
	/// Gives pTile a new resource (a sabotage that creates one); bAnnounce tells the players.
	/// </summary>
	public static void addResource(IGameServer pGame, ITileServer pTile, bool bAnnounce)
	{
		IInfos pInfos = pGame.infos();
		int iTotal = pInfos.resources().Sum(pResource => pResource.miAppearanceProb);
		if (iTotal <= 0)
		{
			return;
		}
		// A resource that appears on the map, as likely as it appears.
		int iRoll = pGame.random().Next(iTotal);
		InfoResource pNewResource = pInfos.resources().First(pResource => (iRoll -= pResource.miAppearanceProb) < 0);
		ResourceLevelType eLevel = randomLevel(pGame.random(), pInfos);
		pTile.setResourceLevel(pNewResource.meType, eLevel);

		if (bAnnounce)
		{
			// Everyone who sees the tile hears of the find.
			foreach (IPlayerServer pPlayer in pGame.getPlayerServerAliveAll())
			{
				if (pTile.getVisibility(pPlayer.getPlayer()) == VisibilityType.VISIBLE)
				{
					pGame.gameEventsServer().AddTileDiscoveredEvent(pPlayer.getPlayer(), pNewResource.meType, eLevel, pTile.isGeothermal(), pTile.getID());
					pPlayer.addMessage(TextHelpers.TEXT("TEXT_PLAYER_RESOURCE_DISCOVERED", new ITextVariable[] { pInfos.resourceLevel(eLevel).meName.ToText(), pNewResource.meName.ToText() }), AudioTypeT.NONE, pGame.getTurnCount(), pTile);
				}
			}
		}
	}

	/// <summary>
	/// Reads the terrain of the map file named in the game's settings. The file's entries after
	/// the first (which gives the map's size and latitude) each describe one terrain entry by its
	/// grid position (iX, iY): Terrain, Height, Ice and the crater values iCraterChunkID,
	/// CraterChunkDir and iIsCrater. Entries it does not name are flat normal ground.
	/// </summary>
	public void readTerrain(IGameServer pGame)
	{
		IMapClient pMap = pGame.mapClient();
		IInfos pInfos = pGame.infos();
		string zMap = pGame.gameSettings().mzMap;
		XmlDocument pDocument = ModPath.openModdedXML(zMap);
		if (pDocument == null)
		{
			pDocument = ModPath.openDefaultXML(zMap);
		}

		resetTerrain(pMap);
		foreach (XmlNode pNode in pDocument.SelectNodes("Root/Entry"))
		{
			int iX = -1;
			int iY = -1;
			pInfos.readInt(pNode, "iX", ref iX);
			pInfos.readInt(pNode, "iY", ref iY);
			if (!onGrid(pMap, iX, iY))
			{
				continue;
			}
			TerrainInfo pTerrain = pMap.terrainInfoGrid(iX, iY);
			TerrainType eTerrain = pTerrain.Terrain;
			HeightType eHeight = pTerrain.Height;
			IceType eIce = pTerrain.Ice;
			int iCraterChunkID = pTerrain.CraterChunkID;
			DirectionType eCraterChunkDir = pTerrain.CraterChunkDir;
			int iIsCrater = pTerrain.IsCrater;
			pInfos.readType(pNode, "Terrain", ref eTerrain);
			pInfos.readType(pNode, "Height", ref eHeight);
			pInfos.readType(pNode, "Ice", ref eIce);
			pInfos.readInt(pNode, "iCraterChunkID", ref iCraterChunkID);
			pInfos.readType(pNode, "CraterChunkDir", ref eCraterChunkDir);
			pInfos.readInt(pNode, "iIsCrater", ref iIsCrater);
			pTerrain.Terrain = eTerrain;
			pTerrain.Height = eHeight;
			pTerrain.Ice = eIce;
			pTerrain.CraterChunkID = iCraterChunkID;
			pTerrain.CraterChunkDir = eCraterChunkDir;
			pTerrain.IsCrater = iIsCrater;
		}
	}

	/// <summary>
	/// Generates heights and terrain types from the settings' seed; the map editor passes no game
	/// and its own map. Raised plateaus and sunken lowlands are round patches on flat ground;
	/// usable ground types lie in smaller patches, cracks in short winding lines.
	/// </summary>
	public void generateRandomTerrain(IGameServer pGame, IMapClient pMap = null)
	{
		if (pMap == null)
		{
			pMap = pGame.mapClient();
		}
		System.Random pRandom = stageRandom(pMap, SEED_TERRAIN);
		int iWidth = pMap.getTerrainWidth();
		int iLength = pMap.getTerrainLength();
		int iFlat = (int)HeightType.HexFlatGround;
		int iMaxHeight = (int)pMap.infos().heightsNum() - 1;

		resetTerrain(pMap);

		int iHeightPatches = Math.Max(1, pMap.numTerrains() / 150);
		for (int iI = 0; iI < iHeightPatches; iI++)
		{
			int iX = pRandom.Next(iWidth);
			int iY = pRandom.Next(iLength);
			int iRadius = 2 + pRandom.Next(4);
			int iHeight = (pRandom.Next(2) == 0) ? iFlat + 1 : iFlat - 1 - pRandom.Next(2);
			iHeight = Utils.clamp(iHeight, 0, iMaxHeight);
			foreach (TerrainInfo pTerrain in terrainRange(pMap, iX, iY, iRadius))
			{
				pTerrain.Height = (HeightType)iHeight;
			}
		}

		// An entry that shares its height with fewer than two neighbours takes the height most of
		// its neighbours have, so no lone spikes or pits are left.
		for (int iPass = 0; iPass < 2; iPass++)
		{
			for (int iY = 0; iY < iLength; iY++)
			{
				for (int iX = 0; iX < iWidth; iX++)
				{
					TerrainInfo pTerrain = pMap.terrainInfoGrid(iX, iY);
					List<HeightType> aeAdjacent = terrainAdjacent(pMap, iX, iY).Select(pAdjacent => pAdjacent.Height).ToList();
					if (aeAdjacent.Count(eHeight => eHeight == pTerrain.Height) < 2)
					{
						pTerrain.Height = aeAdjacent.GroupBy(eHeight => eHeight).OrderByDescending(pGroup => pGroup.Count()).ThenBy(pGroup => pGroup.Key).First().Key;
					}
				}
			}
		}

		string[] azPatchTypes = { "TERRAIN_ROCKY", "TERRAIN_SAND", "TERRAIN_VOLCANIC", "TERRAIN_HILLS", "TERRAIN_LAKEBED" };
		int iTypePatches = Math.Max(1, pMap.numTerrains() / 300);
		foreach (string zType in azPatchTypes)
		{
			TerrainType eType = terrainType(pMap, zType);
			if (eType == TerrainType.NONE)
			{
				continue;
			}
			for (int iI = 0; iI < iTypePatches; iI++)
			{
				int iX = pRandom.Next(iWidth);
				int iY = pRandom.Next(iLength);
				int iRadius = 1 + pRandom.Next(2);
				foreach (TerrainInfo pTerrain in terrainRange(pMap, iX, iY, iRadius))
				{
					pTerrain.Terrain = eType;
				}
			}
		}

		TerrainType eCrack = terrainType(pMap, "TERRAIN_CRACK");
		if (eCrack != TerrainType.NONE)
		{
			int iCracks = Math.Max(1, pMap.numTerrains() / 400);
			for (int iI = 0; iI < iCracks; iI++)
			{
				int iX = pRandom.Next(iWidth);
				int iY = pRandom.Next(iLength);
				DirectionType eDirection = (DirectionType)pRandom.Next((int)DirectionType.NUM_TYPES);
				int iSteps = 3 + pRandom.Next(4);
				for (int iStep = 0; iStep < iSteps && onGrid(pMap, iX, iY); iStep++)
				{
					pMap.terrainInfoGrid(iX, iY).Terrain = eCrack;
					// The line bends at most one sixth of a turn a step.
					eDirection = Utils.wrapDirection(eDirection, pRandom.Next(3) - 1);
					iX += Utils.directionOffsetX(eDirection, iY);
					iY += Utils.directionOffsetY(eDirection);
				}
			}
		}
	}

	public void postProcessTileHeights(IGameServer pGame)
	{
		postProcessTileHeights(pGame.mapClient());
	}
	/// <summary>
	/// Sets the slope and canyon types from the heights; returns, per terrain ID, whether the entry
	/// lies on an edge between heights. The higher entry of a step is the unusable edge: a canyon
	/// where it drops below flat ground, a slope otherwise.
	/// </summary>
	public bool[] postProcessTileHeights(IMapClient pMap)
	{
		bool[] abEdge = new bool[pMap.numTerrains()];
		for (int iID = 0; iID < pMap.numTerrains(); iID++)
		{
			TerrainType eEdge = edgeTerrain(pMap, pMap.getTerrainInfoX(iID), pMap.getTerrainInfoY(iID), out abEdge[iID]);
			if (eEdge != TerrainType.NONE)
			{
				pMap.terrainInfo(iID).Terrain = eEdge;
			}
		}
		return abEdge;
	}

	/// <summary>
	/// The edge type entry (iX, iY) takes from its heights, NONE where no neighbour lies lower;
	/// bEdge tells whether any neighbour has another height.
	/// </summary>
	static TerrainType edgeTerrain(IMapClient pMap, int iX, int iY, out bool bEdge)
	{
		HeightType eHeight = pMap.terrainInfoGrid(iX, iY).Height;
		HeightType eLowest = eHeight;
		bEdge = false;
		foreach (TerrainInfo pAdjacent in terrainAdjacent(pMap, iX, iY))
		{
			if (pAdjacent.Height != eHeight)
			{
				bEdge = true;
			}
			if (pAdjacent.Height < eLowest)
			{
				eLowest = pAdjacent.Height;
			}
		}
		if (eLowest == eHeight)
		{
			return TerrainType.NONE;
		}
		return terrainType(pMap, (eLowest < HeightType.HexFlatGround) ? "TERRAIN_CANYON" : "TERRAIN_SLOPE");
	}

	/// <summary>
	/// Places craters of the presets at random where they fit, about one for every 150 tiles.
	/// </summary>
	public void PlaceCraterPrefabs(IGameServer pGame)
	{
		IMapClient pMap = pGame.mapClient();
		TerrainCraterPreset[] aPresets = ReadCraterPresetXML();
		if (aPresets.Length == 0)
		{
			return;
		}
		System.Random pRandom = stageRandom(pMap, SEED_CRATERS);
		int iCraters = Math.Max(1, pMap.numTiles() / 150);
		for (int iTry = iCraters * 20; iTry > 0 && iCraters > 0; iTry--)
		{
			int iPreset = pRandom.Next(aPresets.Length);
			int iX = pRandom.Next(pMap.getTerrainWidth());
			int iY = pRandom.Next(pMap.getTerrainLength());
			if (CheckCraterPlacement(pMap, iPreset, iX, iY, aPresets))
			{
				PlaceCrater(pMap, iPreset, iX, iY, aPresets);
				iCraters--;
			}
		}
	}

	/// <summary>
	/// Ice lies in patches on usable ground, the more the further the map lies from the equator:
	/// from 5% of the ground at latitude 0 to 65% at 80.
	/// </summary>
	public void generateIce(IMapClient pMap)
	{
		if (pMap.infos().icesNum() <= 0)
		{
			return;
		}
		IceType eIce = (IceType)0;
		System.Random pRandom = stageRandom(pMap, SEED_ICE);
		int iLatitude = ((MapClient)pMap).getMapLatitude();
		int iPercent = Utils.clamp(5 + iLatitude * 3 / 4, 5, 65);
		// A patch is its entry and, at even odds, each neighbour: four entries on average.
		int iPatches = pMap.numTerrains() * iPercent / 400;
		for (int iI = 0; iI < iPatches; iI++)
		{
			int iX = pRandom.Next(pMap.getTerrainWidth());
			int iY = pRandom.Next(pMap.getTerrainLength());
			setIce(pMap, pMap.terrainInfoGrid(iX, iY), eIce);
			foreach (TerrainInfo pAdjacent in terrainAdjacent(pMap, iX, iY).ToList())
			{
				if (pRandom.Next(2) == 0)
				{
					setIce(pMap, pAdjacent, eIce);
				}
			}
		}
	}

	static void setIce(IMapClient pMap, TerrainInfo pTerrain, IceType eIce)
	{
		if (pMap.infos().terrain(pTerrain.Terrain).mbUsable)
		{
			pTerrain.Ice = eIce;
		}
	}

	/// <summary>
	/// Wind is the middle strength on flat ground, one stronger on raised ground and one weaker
	/// below it; windy and sheltered patches shift it one either way.
	/// </summary>
	public void generateWind(IMapClient pMap)
	{
		int iMaxWind = (int)pMap.infos().windsNum() - 1;
		if (iMaxWind < 0)
		{
			return;
		}
		System.Random pRandom = stageRandom(pMap, SEED_WIND);
		int[] aiWind = new int[pMap.numTerrains()];
		for (int iID = 0; iID < pMap.numTerrains(); iID++)
		{
			aiWind[iID] = iMaxWind / 2 + Math.Sign((int)pMap.terrainInfo(iID).Height - (int)HeightType.HexFlatGround);
		}
		int iPatches = Math.Max(1, pMap.numTerrains() / 150);
		for (int iI = 0; iI < iPatches; iI++)
		{
			int iX = pRandom.Next(pMap.getTerrainWidth());
			int iY = pRandom.Next(pMap.getTerrainLength());
			int iRadius = 2 + pRandom.Next(3);
			int iChange = (pRandom.Next(2) == 0) ? 1 : -1;
			for (int iID = 0; iID < pMap.numTerrains(); iID++)
			{
				if (Utils.stepDistance(iX, iY, pMap.getTerrainInfoX(iID), pMap.getTerrainInfoY(iID)) <= iRadius)
				{
					aiWind[iID] += iChange;
				}
			}
		}
		for (int iID = 0; iID < pMap.numTerrains(); iID++)
		{
			pMap.terrainInfo(iID).Wind = (WindType)Utils.clamp(aiWind[iID], 0, iMaxWind);
		}
	}

	/// <summary>
	/// Geothermal vents (one for every 150 tiles, on volcanic ground where it can) and deposits of
	/// every resource that appears on the map: a resource with appearance chance P gets P
	/// deposits for every 1000 tiles, each a tile of a random level that reaches, at even odds,
	/// into each neighbour a level poorer. Open usable tiles only: no module, no vent.
	/// </summary>
	public void generateResources(IGameServer pGame)
	{
		IInfos pInfos = pGame.infos();
		System.Random pRandom = pGame.random();
		List<ITileServer> aTiles = pGame.tileServerAll().ToList();
		TerrainType eVolcanic = terrainType(pGame.mapClient(), "TERRAIN_VOLCANIC");

		int iVents = Math.Max(1, aTiles.Count / 150);
		for (int iTry = iVents * 20; iTry > 0 && iVents > 0; iTry--)
		{
			ITileServer pTile = aTiles[pRandom.Next(aTiles.Count)];
			if (canHaveResource(pTile) && (pTile.getTerrain() == eVolcanic || pRandom.Next(3) == 0))
			{
				pTile.setGeothermal(true);
				iVents--;
			}
		}

		foreach (InfoResource pResource in pInfos.resources())
		{
			int iDeposits = aTiles.Count * pResource.miAppearanceProb / 1000;
			for (int iI = 0; iI < iDeposits; iI++)
			{
				ITileServer pTile = aTiles[pRandom.Next(aTiles.Count)];
				if (!canHaveResource(pTile))
				{
					continue;
				}
				ResourceLevelType eLevel = randomLevel(pRandom, pInfos);
				raiseResourceLevel(pTile, pResource.meType, eLevel);
				foreach (ITileServer pAdjacentTile in pGame.tileServerAdjacentAll(pTile))
				{
					if (eLevel > (ResourceLevelType)1 && pRandom.Next(2) == 0 && canHaveResource(pAdjacentTile))
					{
						raiseResourceLevel(pAdjacentTile, pResource.meType, eLevel - 1);
					}
				}
			}
		}
	}

	static bool canHaveResource(ITileServer pTile)
	{
		return pTile.usable() && !pTile.isModule() && !pTile.isHQ() && !pTile.isGeothermal();
	}

	static void raiseResourceLevel(ITileServer pTile, ResourceType eResource, ResourceLevelType eLevel)
	{
		if (pTile.getResourceLevel(eResource) < eLevel)
		{
			pTile.setResourceLevel(eResource, eLevel);
		}
	}

	/// <summary>
	/// The presets of Terrain/CraterPresets (written by TerrainCollector.WriteCraterPresetXML), in
	/// file order; none when the file is missing.
	/// </summary>
	public TerrainCraterPreset[] ReadCraterPresetXML()
	{
		TextAsset pAsset = Resources.Load<TextAsset>(CRATER_PRESETS_PATH);
		if (pAsset == null)
		{
			return new TerrainCraterPreset[0];
		}
		XmlDocument pDocument = new XmlDocument();
		pDocument.LoadXml(pAsset.text);
		List<TerrainCraterPreset> aPresets = new List<TerrainCraterPreset>();
		foreach (XmlNode pNode in pDocument.SelectNodes("CraterPresets/Entry"))
		{
			TerrainCraterPreset pPreset = new TerrainCraterPreset();
			pPreset.width = int.Parse(pNode["width"].InnerText.Trim());
			pPreset.centerTiles = pNode["centerTiles"].InnerText.Trim().Select(c => c == 'X').ToArray();
			pPreset.slopes = pNode["slopes"].InnerText.Trim().Select(c => c == 'X').ToArray();
			// The file stores chunk IDs plus 200 and directions plus 1, so none is 199 and 0.
			pPreset.craterChunkIDs = pNode["chunkID"].InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(z => int.Parse(z) - 200).ToArray();
			pPreset.craterChunkDirections = pNode["chunkDir"].InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(z => int.Parse(z) - 1).ToArray();
			aPresets.Add(pPreset);
		}
		return aPresets.ToArray();
	}

	/// <summary>
	/// The terrain entry that preset cell (iPresetX, iPresetY) covers when the preset's cell (0, 0)
	/// lies at (iX, iY). The cells keep their hex neighbours whatever row the preset starts on.
	/// </summary>
	static void presetCell(int iX, int iY, int iPresetX, int iPresetY, out int iCellX, out int iCellY)
	{
		int iQ = (iX - (iY + (iY & 1)) / 2) + (iPresetX - (iPresetY + (iPresetY & 1)) / 2);
		iCellY = iY + iPresetY;
		iCellX = iQ + (iCellY + (iCellY & 1)) / 2;
	}

	/// <summary>
	/// The cells the preset covers (rim slopes and centre), as preset index and grid position.
	/// </summary>
	static IEnumerable<int[]> presetCells(TerrainCraterPreset pPreset, int iX, int iY)
	{
		for (int iIndex = 0; iIndex < pPreset.slopes.Length; iIndex++)
		{
			if (pPreset.slopes[iIndex] || pPreset.centerTiles[iIndex])
			{
				int iCellX;
				int iCellY;
				presetCell(iX, iY, iIndex % pPreset.width, iIndex / pPreset.width, out iCellX, out iCellY);
				yield return new int[] { iIndex, iCellX, iCellY };
			}
		}
	}

	/// <summary>
	/// Whether crater preset iPreset fits with its root at terrain entry (iX, iY): every cell on
	/// the grid, on usable ground of one height, in no other crater.
	/// </summary>
	public bool CheckCraterPlacement(IMapClient pMap, int iPreset, int iX, int iY, TerrainCraterPreset[] aPresets)
	{
		HeightType eHeight = HeightType.NONE;
		foreach (int[] aiCell in presetCells(aPresets[iPreset], iX, iY))
		{
			if (!onGrid(pMap, aiCell[1], aiCell[2]))
			{
				return false;
			}
			TerrainInfo pTerrain = pMap.terrainInfoGrid(aiCell[1], aiCell[2]);
			if (pTerrain.IsCrater != 0 || !pMap.infos().terrain(pTerrain.Terrain).mbUsable)
			{
				return false;
			}
			if (eHeight == HeightType.NONE)
			{
				eHeight = pTerrain.Height;
			}
			else if (pTerrain.Height != eHeight)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Places the crater and returns the terrain IDs it covers: its rim, which turns to slope and
	/// carries the preset's chunks; the floor inside turns to crater ground.
	/// </summary>
	public int[] PlaceCrater(IMapClient pMap, int iPreset, int iX, int iY, TerrainCraterPreset[] aPresets)
	{
		TerrainCraterPreset pPreset = aPresets[iPreset];
		TerrainType eSlope = terrainType(pMap, "TERRAIN_SLOPE");
		TerrainType eCrater = terrainType(pMap, "TERRAIN_CRATER");
		List<int> aiRim = new List<int>();
		foreach (int[] aiCell in presetCells(pPreset, iX, iY))
		{
			int iIndex = aiCell[0];
			TerrainInfo pTerrain = pMap.terrainInfoGrid(aiCell[1], aiCell[2]);
			pTerrain.IsCrater = 1;
			if (pPreset.slopes[iIndex])
			{
				pTerrain.Terrain = eSlope;
				pTerrain.CraterChunkID = pPreset.craterChunkIDs[iIndex];
				pTerrain.CraterChunkDir = (pPreset.craterChunkDirections[iIndex] >= 0) ? (DirectionType)pPreset.craterChunkDirections[iIndex] : DirectionType.E;
				aiRim.Add(pMap.terrainInfoIDGrid(aiCell[1], aiCell[2]));
			}
			else if (eCrater != TerrainType.NONE)
			{
				pTerrain.Terrain = eCrater;
			}
		}
		return aiRim.ToArray();
	}

	/// <summary>
	/// Takes the crater off again: its entries lose the crater values, and its ground is normal
	/// again unless the heights make it an edge.
	/// </summary>
	public void RemoveCrater(IMapClient pMap, int iPreset, int iX, int iY, TerrainCraterPreset[] aPresets)
	{
		TerrainType eNormal = terrainType(pMap, "TERRAIN_NORMAL");
		foreach (int[] aiCell in presetCells(aPresets[iPreset], iX, iY))
		{
			if (!onGrid(pMap, aiCell[1], aiCell[2]))
			{
				continue;
			}
			TerrainInfo pTerrain = pMap.terrainInfoGrid(aiCell[1], aiCell[2]);
			pTerrain.IsCrater = 0;
			pTerrain.CraterChunkID = -1;
			pTerrain.CraterChunkDir = DirectionType.E;
			bool bEdge;
			TerrainType eEdge = edgeTerrain(pMap, aiCell[1], aiCell[2], out bEdge);
			pTerrain.Terrain = (eEdge != TerrainType.NONE) ? eEdge : eNormal;
		}
	}
}
