/*
 * Read-only view of an HQ. It covers placement (tile, grid X/Y, world and average world position),
 * owner and founding owner, original type and level, per-resource bonus, life support and
 * consumption, and upgrade costs and checks.
 */
using UnityEngine;

namespace OffworldInterfaces
{
    public interface IHQClient
    {
        //HQ
        int resourceBonus(ResourceType eResource);
        Vector3 getAverageWorldPosition();
        /// <summary>
        /// The overload without a level is the only lifeSupport variant that takes no HQLevelType.
        /// </summary>
        int lifeSupport(ResourceType eResource, HQLevelType eHQLevel);
        int lifeSupport(ResourceType eResource);
        int getUpgradeResourceCost(ResourceType eResource, HQLevelType eLevel);
        int getUpgradeMoneyCost();
        bool isMaxUpgrade();
        int getUpgradeClaims(HQLevelType eLevel);
        bool canUpgrade(bool bTestMoney);

        int getID();

        int getTileID();
        ITileClient tileClient();
        int getX();
        int getY();
        Vector3 getWorldPosition();

        PlayerType getOwner();

        //HQ
        PlayerType getFoundingOwner();
        HQType getOriginalType();
        HQLevelType getLevel();
        int getResourceConsumed(ResourceType eIndex);
    }
}
