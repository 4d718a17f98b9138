using UnityEngine;
using UnityEngine.UI;
using LansaNix;
using LansaNix.Binding;
using UnityTest;

namespace OffworldInterfaces
{
    public enum ConditionType
    {
        /// <summary>
        /// NONE is -1 so the first real member is 0, keeping real members usable as array indexes.
        /// </summary>
        NONE = -1,
    }

    public enum CorporationType
    {
        NONE = -1,
        HUMAN,
    }

    public enum DirectionType
    {
        NONE = -1,
        /// <summary>
        /// The six neighbours run clockwise as 0 to 5, so NUM_TYPES is 6 and can size per-direction
        /// arrays.
        /// </summary>
        NW, NE, E, SE, SW, W,
        NUM_TYPES
    }

    public enum EspionageType
    {
        NONE = -1,
    }

    public enum EventGameType
    {
        NONE = -1,
    }

    public enum EventLevelType
    {
        NONE = -1,
    }

    public enum EventStateType
    {
        NONE = -1,
    }

    public enum EventTurnOptionType
    {
        NONE = -1,
    }

    public enum EventTurnType
    {
        NONE = -1,
    }

    public enum ExecutiveType
    {
        NONE = -1,
    }

    public enum GameOptionType
    {
        NONE = -1,
        NO_AUCTIONS,
        NO_SABOTAGE,
        NO_RANDOM_EVENTS,
        REVEAL_MAP,
        TIGHTER_DEBT,
        STOCK_DELAY,
        CHANGE_SPEED,
        DAILY_CHALLENGE,
        SEVEN_DAYS,
        MAJORITY_BUYOUT,
        DESTROY_BUYOUT,
        AI_BUYOUT,
        HIDDEN_IDENTITIES,
        /// <summary>
        /// Values are positional: NUM_TYPES is 13, and inserting an option shifts every later
        /// value.
        /// </summary>
        NUM_TYPES
    }

    public enum GamePhaseType
    {
        NONE = -1,
        GAMEPHASE_SCAN, GAMEPHASE_FOUNDED, NUM_TYPES
    }

    public enum GameSetupType
    {
        NONE = -1,
    }

    public enum GameSpeedType
    {
        NONE = -1,
    }

    public enum GenderType
    {
        /// <summary>
        /// No NONE here, so MALE (0) is also the default value.
        /// </summary>
        MALE, FEMALE
    }

    public enum GlobalsIntType
    {
        NONE = -1,
    }

    public enum GlobalsStringType
    {
        NONE = -1,
    }

    public enum GlobalsTypeType
    {
        NONE = -1,
    }

    public enum HQLevelType
    {
        NONE = -1,
        /// <summary>
        /// The first HQ level of the data.
        /// </summary>
        BASIC = 0,
    }

    public enum HQType
    {
        NONE = -1,
    }

    public enum HandicapType
    {
        /// <summary>
        /// OBSERVER sits below NONE, outside the indexable range as well.
        /// </summary>
        OBSERVER = -2, NONE = -1,
        /// <summary>
        /// The first handicap of the data (the easiest).
        /// </summary>
        VERY_EASY = 0
    }

    public enum HeightType
    {
        NONE = -1,
        /// <summary>
        /// Heights run from 0 to 4 (the map editor clamps to that range); flat ground is the middle
        /// one, so a flattened map can be raised and lowered.
        /// </summary>
        LOW = 0,
        HexFlatGround = 2,
    }

    public enum HourType
    {
        NONE = -1,
    }
}
