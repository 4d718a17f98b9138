/*
 * Exposes what client code may read about one tile: whether it can be used or mined, its place and
 * terrain, its owner and team, and the HQ, construction or building on it. It also covers the
 * timed effects on the tile and its resource levels. Several answers depend on who asks, through a
 * PlayerType or TeamType argument, so results such as visibility or which building is shown can
 * differ by viewer. Each HQ, construction or building is offered both as an ID and as a client
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OffworldInterfaces
{
    /// <summary>
    /// Read-only view of one map tile, shared by client and server code.
    /// </summary>
    public interface ITileClient
    {
        bool usable();
        bool hasResources();
        bool canMine();
        /// <summary>
        /// Counts the buildings of the given type next to this tile that eBuilding would connect to.
        /// </summary>
        int countConnections(BuildingType eBuilding, PlayerType ePlayer, bool bIncludeConstructions, bool bRealOwner = false, TeamType eVisibleTeam = TeamType.NONE);
        int getUnitMissionCount(PlayerType ePlayer, MissionType eMission);
        bool showCorrectBuilding(TeamType eVisibleTeam);
        bool potentialHQConnection(PlayerType ePlayer);
        bool adjacentToHQ(PlayerType ePlayer);

        int getID();
        int getX();
        int getY();
        Vector3 getWorldPosition();
        TerrainInfo getTerrainInfo();
        TerrainType getTerrain();
        HeightType getHeight();
        WindType getWind();
        IceType getIce();
        ModuleType getModule();
        IModuleClient moduleClient();
        bool isModule();
        bool isModuleRevealed();
        bool isGeothermal();
        bool isEmpty();

        /// <summary>
        /// Owner and team each come in a plain form and a real form, and isOwnerReal relates the
        /// two, so code should read the pair it means rather than assume they agree.
        /// </summary>
        PlayerType getOwner();
        PlayerType getRealOwner();
        bool isOwnerReal();
        bool isClaimed();
        IPlayerClient ownerClient();
        TeamType getTeam();
        TeamType getRealTeam();

        int getHQID();
        bool isHQ();
        IHQClient hqClient();
        bool isConnectedToHQ();
        int getConstructionID();
        bool isConstruction();
        IConstructionClient constructionClient();
        int getBuildingID();
        bool isBuilding();
        BuildingType getBuildingType();
        IBuildingClient buildingClient();
        bool isWrongBuilding();
        bool isRevealBuilding(TeamType eTeam);

        PlayerType getClaimBlockPlayer();
        int getClaimBlockTime();
        bool isClaimBlock();
        /// <summary>
        /// Each timed effect has a get*Time counter and an is* flag; the frozen and defend effects
        /// also carry the SabotageType involved.
        /// </summary>
        int getTakeoverTime();
        bool isTakeover();
        int getFrozenTime();
        bool isFrozen();
        SabotageType getFrozenSabotageType();
        int getDoubleTime();
        bool isDouble();
        int getHalfTime();
        bool isHalf();
        int getOverloadTime();
        bool isOverload();
        int getVirusTime();
        bool isVirus();
        int getDefendTime();
        bool isDefend();
        SabotageType getDefendSabotage();
        bool isRevealDefendSabotage(TeamType eTeam);

        ResourceLevelType getResourceLevel(ResourceType eResource, bool bAdjacentMining = false);
        /// <summary>
        /// One level per resource; the out list flags the resources whose level came from an
        /// adjacent tile.
        /// </summary>
        List<ResourceLevelType> getResourceLevels(out List<bool> abAdjacent, bool bAdjacentMining);
        List<ResourceLevelType> getResourceLevels();
        VisibilityType getVisibility(PlayerType ePlayer);
    }
}
