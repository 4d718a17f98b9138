/*
 * Technology statistics index; NUM_TYPES, 1, counts the single RESEARCHED entry.
 */
using OffworldInterfaces;


public enum TechnologyStatType {
    RESEARCHED = 0,

    NUM_TYPES
}
