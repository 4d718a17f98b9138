/*
 * Contract for the game's data tables read from XML. It exposes the globals object, listener
 * registration and LoadInfo, and typed readers that pull named values out of an XmlNode. It also
 * offers global and type lookups by string. For each data category it gives a list, an accessor by
 * enum type and usually a count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

namespace OffworldInterfaces
{
    public interface IInfos
    {
        InfoGlobals Globals { get; }

        /// <summary>
        /// Listeners implement IInfosListener, whose only callback is OnInfosLoaded.
        /// </summary>
        void AddListener(IInfosListener listener);

        void LoadInfo();

        /// <summary>
        /// Readers come in two shapes: ref versions write into a variable the caller passes in, and
        /// some overloads return the value instead. Because the parameter is ref, the variable must
        /// be assigned before the call, and it keeps its prior value whenever the implementation
        /// does not write to it.
        /// </summary>
        void readString(XmlNode node, string zName, ref string zValue);
        string readString(XmlNode node, string zName);
        void readInt(XmlNode node, string zName, ref int iValue);
        void readSingle(XmlNode node, string zName, ref float fValue);
        void readBool(XmlNode node, string zName, ref bool bValue);
        /// <summary>
        /// The generic pair works the same way for any T, either through ref or as a return value.
        /// </summary>
        void readType<T>(XmlNode node, string zName, ref T value);
        T readType<T>(XmlNode node, string zName);
        char readChar(XmlNode node, string zName);
        /// <summary>
        /// The ByType readers fill a list the caller passes in, with iCount as the expected number
        /// of entries. The list is passed in, not returned, so the caller owns it.
        /// </summary>
        void readIntsByType(List<int> maiValues, int iCount, XmlNode node, string zText);
        void readTypesByType<T>(List<T> maeValues, int iCount, XmlNode node, string zText);
        void readBoolsByType(List<bool> mabValues, int iCount, XmlNode node, string zText);
        /// <summary>
        /// These two return through out, so the implementation must assign the list before
        /// returning, replacing whatever the caller's variable held.
        /// </summary>
        void readStrings(out List<string> aOutput, XmlNode node, string zText);
        void readTypeStrings<T>(out List<T> aOutput, XmlNode node, string zText);
        /// <summary>
        /// readHotkeys takes a KeyBinding to fill and the hotkey string to read from.
        /// </summary>
        void readHotkeys(KeyBinding mHotkeys, string zHotkeyString);
        /// <summary>
        /// The getGlobal* methods look up global values by string key as int, string or a generic
        /// T. getType resolves a string to T, and its overload adds a showError flag.
        /// </summary>
        int getGlobalInt(string zType);
        string getGlobalString(string zType);
        T getGlobalType<T>(string zType);
        T getType<T>(string zType);
        T getType<T>(string zType, bool showError);
        /// <summary>
        /// openModdableXML takes a file name and returns an XmlDocument.
        /// </summary>
        XmlDocument openModdableXML(string filename);

        /// <summary>
        /// From here on each data category repeats one shape. There is a List of all Info entries,
        /// one entry by its enum type, and a count typed as that enum. For example, buildings()
        /// returns a List&lt;InfoBuilding&gt;, building(BuildingType) returns one entry, and
        /// buildingsNum() returns a BuildingType.
        /// </summary>
        List<InfoAdjacencyBonus> adjacencyBonuses();
        InfoAdjacencyBonus adjacencyBonus(AdjacencyBonusType eIndex);
        AdjacencyBonusType adjacencyBonusesNum();

        List<InfoAudio> audios();
        InfoAudio audio(AudioTypeT eIndex);
        AudioTypeT audiosNum();

        List<InfoBlackMarket> blackMarkets();
        InfoBlackMarket blackMarket(BlackMarketType eIndex);
        BlackMarketType blackMarketsNum();

        List<InfoBlackMarketClass> blackMarketClasses();
        InfoBlackMarketClass blackMarketClass(BlackMarketClassType eIndex);
        BlackMarketClassType blackMarketClassesNum();

        List<InfoBond> bonds();
        InfoBond bond(BondType eIndex);
        BondType bondsNum();

        List<InfoBuilding> buildings();
        InfoBuilding building(BuildingType eIndex);
        BuildingType buildingsNum();

        List<InfoBuildingClass> buildingClasses();
        InfoBuildingClass buildingClass(BuildingClassType eIndex);
        BuildingClassType buildingClassesNum();

        List<InfoBuildingSuffix> buildingSuffixes();
        InfoBuildingSuffix buildingSuffix(BuildingSuffixType eIndex);
        BuildingSuffixType buildingSuffixesNum();

        List<InfoCondition> conditions();
        InfoCondition condition(ConditionType eIndex);
        ConditionType conditionsNum();

        List<InfoCorporation> corporations();
        InfoCorporation corporation(CorporationType eIndex);
        CorporationType corporationsNum();

        /// <summary>
        /// directions has no count method, and neither do gameOptions, orders or playerOptions
        /// further down.
        /// </summary>
        List<InfoDirection> directions();
        InfoDirection direction(DirectionType eIndex);

        List<InfoEspionage> espionages();
        InfoEspionage espionage(EspionageType eIndex);
        EspionageType espionagesNum();

        List<InfoEventGame> eventGames();
        InfoEventGame eventGame(EventGameType eIndex);
        EventGameType eventGamesNum();

        List<InfoEventLevel> eventLevels();
        InfoEventLevel eventLevel(EventLevelType eIndex);
        EventLevelType eventLevelsNum();

        List<InfoEventState> eventStates();
        InfoEventState eventState(EventStateType eIndex);
        EventStateType eventStatesNum();

        List<InfoEventTurn> eventTurns();
        InfoEventTurn eventTurn(EventTurnType eIndex);
        EventTurnType eventTurnsNum();

        List<InfoEventTurnOption> eventTurnOptions();
        InfoEventTurnOption eventTurnOption(EventTurnOptionType eIndex);
        EventTurnOptionType eventTurnOptionsNum();

        List<InfoExecutive> executives();
        InfoExecutive executive(ExecutiveType eIndex);
        ExecutiveType executivesNum();

        List<InfoGameOption> gameOptions();
        InfoGameOption gameOption(GameOptionType eIndex);

        List<InfoGamePhase> gamePhases();
        InfoGamePhase gamePhase(GamePhaseType eIndex);
        GamePhaseType gamePhasesNum();

        List<InfoGameSetup> gameSetups();
        InfoGameSetup gameSetup(GameSetupType eIndex);
        GameSetupType gameSetupsNum();

        List<InfoGameSpeed> gameSpeeds();
        InfoGameSpeed gameSpeed(GameSpeedType eIndex);
        GameSpeedType gameSpeedsNum();

        /// <summary>
        /// The three globals categories are indexed by GlobalsIntType, GlobalsStringType and
        /// GlobalsTypeType, separately from the string-keyed getGlobal* lookups above.
        /// </summary>
        List<InfoGlobalsInt> globalsInts();
        InfoGlobalsInt globalsInt(GlobalsIntType eIndex);
        GlobalsIntType globalsIntsNum();

        List<InfoGlobalsString> globalsStrings();
        InfoGlobalsString globalsString(GlobalsStringType eIndex);
        GlobalsStringType globalsStringsNum();

        List<InfoGlobalsType> globalsTypes();
        InfoGlobalsType globalsType(GlobalsTypeType eIndex);
        GlobalsTypeType globalsTypesNum();

        List<InfoHandicap> handicaps();
        InfoHandicap handicap(HandicapType eIndex);
        HandicapType handicapsNum();

        List<InfoHeight> heights();
        InfoHeight height(HeightType eIndex);
        HeightType heightsNum();

        List<InfoHour> hours();
        InfoHour hour(HourType eIndex);
        HourType hoursNum();

        /// <summary>
        /// The HQ categories use upper-case member names: HQs, HQ, HQsNum, HQLevels, HQLevel and
        /// HQLevelsNum.
        /// </summary>
        List<InfoHQ> HQs();
        InfoHQ HQ(HQType eIndex);
        HQType HQsNum();

        List<InfoHQLevel> HQLevels();
        InfoHQLevel HQLevel(HQLevelType eIndex);
        HQLevelType HQLevelsNum();

        List<InfoIce> ices();
        InfoIce ice(IceType eIndex);
        IceType icesNum();

        List<InfoKeyBinding> keyBindings();
        InfoKeyBinding keyBinding(KeyBindingType eIndex);
        KeyBindingType keyBindingsNum();

        List<InfoKeyBindingClass> keyBindingClasses();
        InfoKeyBindingClass keyBindingClass(KeyBindingClassType eIndex);
        KeyBindingClassType keyBindingClassesNum();

        List<InfoLanguage> languages();
        InfoLanguage language(LanguageType eIndex);
        LanguageType languagesNum();

        List<InfoLatitude> latitudes();
        InfoLatitude latitude(LatitudeType eIndex);
        LatitudeType latitudesNum();

        List<InfoLevel> levels();
        InfoLevel level(LevelType eIndex);
        LevelType levelsNum();

        List<InfoMapSize> mapSizes();
        InfoMapSize mapSize(MapSizeType eIndex);
        MapSizeType mapSizesNum();

        List<InfoModule> modules();
        InfoModule module(ModuleType eIndex);
        ModuleType modulesNum();

        List<InfoOrder> orders();
        InfoOrder order(OrderType eIndex);

        List<InfoOrdinal> ordinals();
        InfoOrdinal ordinal(OrdinalType eIndex);
        /// <summary>
        /// ordinalNum here and worldAudioNum below use singular names, unlike the other counts.
        /// </summary>
        OrdinalType ordinalNum();

        List<InfoPatent> patents();
        InfoPatent patent(PatentType eIndex);
        PatentType patentsNum();

        List<InfoPerk> perks();
        InfoPerk perk(PerkType eIndex);
        PerkType perksNum();

        List<InfoPersonality> personalities();
        InfoPersonality personality(PersonalityType eIndex);
        PersonalityType personalitiesNum();

        List<InfoPlayerOption> playerOptions();
        InfoPlayerOption playerOption(PlayerOptionType eIndex);

        List<InfoResource> resources();
        InfoResource resource(ResourceType eIndex);
        ResourceType resourcesNum();

        List<InfoResourceLevel> resourceLevels();
        InfoResourceLevel resourceLevel(ResourceLevelType eIndex);
        ResourceLevelType resourceLevelsNum();

        List<InfoResourceMinimum> resourceMinimums();
        InfoResourceMinimum resourceMinimum(ResourceMinimumType eIndex);
        ResourceMinimumType resourceMinimumsNum();

        List<InfoResourcePresence> resourcePresences();
        InfoResourcePresence resourcePresence(ResourcePresenceType eIndex);
        ResourcePresenceType resourcePresencesNum();

        List<InfoRulesSet> rulesSets();
        InfoRulesSet rulesSet(RulesSetType eIndex);
        RulesSetType rulesSetsNum();

        List<InfoSabotage> sabotages();
        InfoSabotage sabotage(SabotageType eIndex);
        SabotageType sabotagesNum();

        List<InfoScenario> scenarios();
        InfoScenario scenario(ScenarioType eIndex);
        ScenarioType scenariosNum();

        List<InfoTechnology> technologies();
        InfoTechnology technology(TechnologyType eIndex);
        TechnologyType technologiesNum();

        List<InfoTechnologyLevel> technologyLevels();
        InfoTechnologyLevel technologyLevel(TechnologyLevelType eIndex);
        TechnologyLevelType technologyLevelsNum();

        List<InfoTerrain> terrains();
        InfoTerrain terrain(TerrainType eIndex);
        TerrainType terrainsNum();

        List<InfoTerrainClass> terrainClasses();
        InfoTerrainClass terrainClass(TerrainClassType eIndex);
        TerrainClassType terrainClassesNum();

        List<InfoText> texts();
        InfoText text(TextType eIndex);
        TextType textsNum();

        List<InfoUnit> units();
        InfoUnit unit(UnitType eIndex);
        UnitType unitsNum();

        List<InfoWind> winds();
        InfoWind wind(WindType eIndex);
        WindType windsNum();

        List<InfoWorldAudio> worldAudios();
        InfoWorldAudio worldAudio(WorldAudioType eIndex);
        WorldAudioType worldAudioNum();
    }
}
