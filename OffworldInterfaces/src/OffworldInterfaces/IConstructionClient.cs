/*
 * Read-only view of a construction: where it sits (ID, tile, grid X/Y, world position), its
 * construction, damage and rate values, owner and building type, and the repair costs and the
 * checks for abandoning or repairing it.
 */
using UnityEngine;

namespace OffworldInterfaces
{
    public interface IConstructionClient
    {
        //Game
        int getRepairResourceCost(ResourceType eResource);
        int getRepairMoneyCost();
        bool canAbandon();
        bool canRepair(bool bTestMoney);

        //Construction
        int getID();
        int getTileID();
        ITileClient tileClient();
        int getX();
        int getY();
        Vector3 getWorldPosition();
        int getConstruction();
        int getDamage();
        bool isDamaged();
        PlayerType getOwner();
        BuildingType getType();
        bool isHidden(PlayerType ePlayer);
        int getRate();
    }
}
