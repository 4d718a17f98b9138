namespace OffworldInterfaces
{
    /// <summary>
    /// Server view of a colony module.
    /// </summary>
    public interface IModuleServer : IModuleClient
    {
        void init(IGameServer pGame, int iID, ModuleType eType, ITileServer pTile);
    }
}
