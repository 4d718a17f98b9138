using UnityEngine;

namespace OffworldInterfaces
{
    /// <summary>
    /// Read-only view of a unit (a ship or a claim unit on its way).
    /// </summary>
    public interface IUnitClient
    {
        bool shouldRender(TeamType eVisibleTeam);
        bool isRevealed(PlayerType ePlayer);

        int getID();
        UnitType getType();
        PlayerType getOwner();
        IPlayerClient ownerClient();
        TeamType getTeam();
        Vector3 getWorldPosition();
        ITileClient tileClient();
        ITileClient tileTargetBase();
        MissionInfo getMissionInfo();
        BuildingType getConstructionType();
        ResourceType getCargoResource();
        int getWholeCargoQuantity();
        bool hasCargoAny();
    }
}
