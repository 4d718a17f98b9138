using System.Collections.Generic;

namespace OffworldInterfaces
{
    /// <summary>
    /// Read-only view of the map: the tile grid and the terrain grid around it.
    /// </summary>
    public interface IMapClient
    {
        /// <summary>
        /// Sets the map up for a game; the infos and settings of that game back it.
        /// </summary>
        void initClient(IGameClient pGame);
        /// <summary>
        /// Sets the map up without a game (the map editor); only the terrain grid is made.
        /// </summary>
        void initClient(IInfos pInfos, GameSettings pSettings);
        IInfos infos();
        GameSettings settings();
        bool tilesAreDirty();
        void setMapLatitude(int iNewValue);
        void randomizeTerrainThicknesses();

        int getMapWidth();
        int getMapLength();
        int numTiles();
        ITileClient tileClientGrid(int iX, int iY);
        ITileClient tileClientAdjacent(ITileClient pTile, DirectionType eDirection);

        int getTerrainWidth();
        int getTerrainLength();
        int numTerrains();
        TerrainInfo terrainInfo(int iID);
        TerrainInfo terrainInfoGrid(int iX, int iY);
        int terrainInfoIDGrid(int iX, int iY);
        int getTerrainInfoX(int iID);
        int getTerrainInfoY(int iID);
        List<TerrainInfo> terrainInfoAll();
    }
}
