namespace OffworldInterfaces
{
    /// <summary>
    /// Server view of the map; it makes the tiles.
    /// </summary>
    public interface IMapServer : IMapClient
    {
        void init(int iWidth, int iHeight, IGameServer pGame);
        void initTiles();
    }
}
