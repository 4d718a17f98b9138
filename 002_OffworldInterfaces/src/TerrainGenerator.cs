using System;
using OffworldInterfaces;

/// <summary>
/// Makes the terrain of a match (read from a map file or generated from the seed), its ice, wind
/// and resources, and places craters; the map editor uses it without a game.
/// </summary>
public class TerrainGenerator
{
	public TerrainGenerator() { }

	/// <summary>
	/// Gives pTile a new resource (a sabotage that creates one); bAnnounce tells the players.
	/// </summary>
	public static void addResource(IGameServer pGame, ITileServer pTile, bool bAnnounce)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	/// <summary>
	/// Reads the terrain of the map file named in the game's settings.
	/// </summary>
	public void readTerrain(IGameServer pGame)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	/// <summary>
	/// Generates heights and terrain types from the settings' seed; the map editor passes no game
	/// and its own map.
	/// </summary>
	public void generateRandomTerrain(IGameServer pGame, IMapClient pMap = null)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void postProcessTileHeights(IGameServer pGame)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	/// <summary>
	/// Sets the slope and canyon types from the heights; returns, per terrain ID, whether the entry
	/// lies on an edge between heights.
	/// </summary>
	public bool[] postProcessTileHeights(IMapClient pMap)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void PlaceCraterPrefabs(IGameServer pGame)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void generateIce(IMapClient pMap)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void generateWind(IMapClient pMap)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void generateResources(IGameServer pGame)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public TerrainCraterPreset[] ReadCraterPresetXML()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	/// <summary>
	/// Whether crater preset iPreset fits with its root at terrain entry (iX, iY).
	/// </summary>
	public bool CheckCraterPlacement(IMapClient pMap, int iPreset, int iX, int iY, TerrainCraterPreset[] aPresets)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	/// <summary>
	/// Places the crater and returns the terrain IDs it covers.
	/// </summary>
	public int[] PlaceCrater(IMapClient pMap, int iPreset, int iX, int iY, TerrainCraterPreset[] aPresets)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void RemoveCrater(IMapClient pMap, int iPreset, int iX, int iY, TerrainCraterPreset[] aPresets)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
}
