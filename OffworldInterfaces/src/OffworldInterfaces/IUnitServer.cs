namespace OffworldInterfaces
{
    /// <summary>
    /// Server view of a unit; only this side moves it and changes its mission.
    /// </summary>
    public interface IUnitServer : IUnitClient
    {
        void init(IGameServer pGame, int iID, PlayerType eOwner, UnitType eType, BuildingType eConstructionType, ITileServer pTile);
        void kill();
        void AI_update();

        ITileServer tileServer();
        IPlayerServer ownerServer();
        void setMissionInfo(MissionType eMission, int iData);
        int getHarvestQuantity();
        void setHarvestQuantity(int iNewValue);
        void setPlunderQuantity(int iNewValue);
    }
}
