/*
 * Indexes building statistics from 0; NUM_TYPES, 2, counts the entries.
 */
using OffworldInterfaces;


public enum BuildingStatType {
    CONSTRUCTED = 0,
    ENTERTAINMENT_REVENUE,

    NUM_TYPES
}
