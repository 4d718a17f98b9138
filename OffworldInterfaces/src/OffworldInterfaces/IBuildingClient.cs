using UnityEngine;

namespace OffworldInterfaces
{
    //
    // _Buildings are representations of the building logic in the game. This specific file
    // (BuildingInterfaces.cs) is shared by both Server and Client for abstraction. There's a
    // bare-bone class for both sides, which only contains primitive and client/server
    // functionalities, like computations. You will see in here that the client only have access
    // to client-side stuffs, and nothing from the server is exposed, since the whole idea is
    // for both sides to be independent.
    //
    // DI version
    //

    public interface IBuildingClient
    {
        //
        // PUBLIC FUNCTIONS
        //

        bool canScrap();
        bool canSendResourcesManual();
        bool canSupplyBuilding();
        int getEntertainmentProfit();
        bool isFrozen();
        bool isDouble();
        bool isHalf();
        bool isOverload();
        bool isVirus();
        /// <summary>
        /// The answer depends on the team passed in, so two teams can get different results for the
        /// same building.
        /// </summary>
        bool isClosed(TeamType eVisibleTeam);
        int calculateOpenCount(int iTurns, TeamType eVisibleTeam);
        bool isStopped();
        int getResourceCapacity(ResourceType eResource);
        int getResourceSpace(ResourceType eResource);
        bool wantsInput(ResourceType eResource);
        bool wantsAnyInput();
        bool isConnectionPossible(ITileClient pFromTile);

        // Getters

        int getID();
        int getTileID();
        ITileClient tileClient();
        int getX();
        int getY();
        Vector3 getWorldPosition();
        int getConnections();
        bool isWorked();
        bool canToggleOff();
        bool isOff();
        PlayerType getOwner();
        IPlayerClient ownerClient();
        TeamType getTeam();
        BuildingType getType();
        BuildingClassType getClass();
        BuildingType getVisibleType();
        /// <summary>
        /// The parameterless overload takes no team; pass a team to ask which type that team sees.
        /// </summary>
        BuildingType getVisibleType(TeamType eTeam);
        /// <summary>
        /// Index with one of the six real DirectionType values, 0 to NUM_TYPES - 1; NONE (-1) lies
        /// outside that range.
        /// </summary>
        int getConnectedBuilding(DirectionType eIndex);
        int getResourceStockpile(ResourceType eIndex);
        int getWholeResourceStockpile(ResourceType eIndex);
        int getWholeResourceProduced(ResourceType eIndex);
    }
}
