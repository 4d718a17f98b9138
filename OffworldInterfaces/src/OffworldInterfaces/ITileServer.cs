namespace OffworldInterfaces
{
    /// <summary>
    /// Server view of a map tile; only this side changes its state.
    /// </summary>
    public interface ITileServer : ITileClient
    {
        void doTurn();
        /// <summary>
        /// Rebuilds the server-only state of the tile from its client values.
        /// </summary>
        void rebuildTile();
        void updateTileGroup();
        void updateConnectedToHQ();
        bool canHaveModule(ModuleType eModule);
        bool canHaveAnyModule();
        int countOtherBuildings(BuildingType eBuilding, PlayerType ePlayer = PlayerType.NONE);
        int countAdjacentNotVisible(PlayerType ePlayer);
        int getTotalUnitMissionCount(MissionType eMission);
        int getResourceCount();

        IPlayerServer ownerServer();
        IPlayerServer realOwnerServer();
        bool isRealClaimed();
        IBuildingServer buildingServer();
        IConstructionServer constructionServer();

        int getArea();
        void makeArea(int iNewValue);
        void makeModuleRevealed();
        void makeRevealBuilding(TeamType eTeam);
        void setGeothermal(bool bNewValue);
        int getHQValue(HQType eHQ);
        void setHQValue(HQType eHQ, int iNewValue);
        /// <summary>
        /// bReveal also shows the tile to the new owner.
        /// </summary>
        void setOwner(PlayerType eNewValue, bool bReveal = false);
        /// <summary>
        /// bEvent raises the tile-discovered events when the change reveals resources.
        /// </summary>
        void setVisibility(PlayerType ePlayer, VisibilityType eNewValue, bool bEvent);
        void setResourceLevel(ResourceType eResource, ResourceLevelType eNewValue);
        void changeResourceLevel(ResourceType eResource, int iChange);
        void setWrongBuilding(bool bNewValue);
        void setDefendSabotage(SabotageType eNewValue);
        void setRevealDefendSabotage(bool bNewValue);
        void setFrozenSabotage(SabotageType eNewValue);
        void setTakeoverTime(int iNewValue);
        void setFrozenTime(int iNewValue);
        void setDoubleTime(int iNewValue);
        void setHalfTime(int iNewValue);
        void setOverloadTime(int iNewValue);
        void setVirusTime(int iNewValue);
        void setDefendTime(int iNewValue);
    }
}
