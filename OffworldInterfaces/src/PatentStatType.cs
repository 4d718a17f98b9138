/*
 * Patent statistics index; NUM_TYPES, 1, counts the single ACQUIRED entry.
 */
using OffworldInterfaces;


public enum PatentStatType {
    ACQUIRED = 0,

    NUM_TYPES
}
