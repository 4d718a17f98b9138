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

    public interface IBuildingServer : IBuildingClient
    {
        //
        // PUBLIC FUNCTIONS
        //

        void init(IGameServer pGame, int iID, PlayerType eOwner, 
            BuildingType eType, ITileServer pTile);
        void kill();
        void doTurn();
        void AI_update(PlayerType ePlayer);
        void scrap();
        void sendResources(bool bAll);
        void supplyBuilding(bool bForce);

        // Getters

        ITileServer tileServer();
        void toggleOff();
        IPlayerServer ownerServer();

        // Setters

        void setOwner(PlayerType eNewValue);
        void doVisibleType();
        /// <summary>
        /// Counterpart of getConnectedBuilding, indexed by the same six DirectionType values.
        /// </summary>
        void setConnectedBuilding(DirectionType eIndex, int iNewValue);
        void updateConnectedBuildings();
        /// <summary>
        /// Both setters take an amount to change by, not a new total.
        /// </summary>
        void changeResourceStockpile(ResourceType eIndex, int iChange, bool bProduced);
        void changeResourceProduced(ResourceType eIndex, int iChange);
    }
}
