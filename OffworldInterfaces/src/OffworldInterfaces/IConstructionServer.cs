/*
 * Server view of a construction, built on the client view. It adds setup through init, removal
 * through kill, and the abandon and repair actions. It also adds setters for construction
 * progress, damage and owner, and hands out server-side tile and owner objects.
 */
using UnityEngine;

namespace OffworldInterfaces
{
    public interface IConstructionServer : IConstructionClient
    {
        /// <summary>
        /// Besides the game server, ID, owner, building type and tile, init takes a bNew flag.
        /// </summary>
        void init(IGameServer game, int iID, PlayerType eOwner, BuildingType eType, ITileServer pTile, bool bNew);
        void kill(bool bRefund);

        //Game
        void AI_update(PlayerType ePlayer);
        void abandon();
        void repair();

        //Construction
        ITileServer tileServer();
        bool incrementConstruction();
        void startRepairConstruction();
        void finishConstruction();
        void setDamage(int iNewValue);

        IPlayerServer ownerServer();
        void setOwner(PlayerType eNewValue);
    }
}
