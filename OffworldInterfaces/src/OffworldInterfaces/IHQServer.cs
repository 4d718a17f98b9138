/*
 * Server view of an HQ, adding init, the per-turn and AI update calls, upgrade, owner and level
 * changes, and server-side tile and owner accessors.
 */
namespace OffworldInterfaces
{
    public interface IHQServer : IHQClient
    {
        void init(IGameServer pGame, int iID, PlayerType eOwner, ITileServer pTile);

        void doTurn();
        void AI_update();
        void upgrade();

        void setOwner(PlayerType eNewValue);
        void changeLevel(int iChange);

        ITileServer tileServer();
        IPlayerServer ownerServer();
    }
}
