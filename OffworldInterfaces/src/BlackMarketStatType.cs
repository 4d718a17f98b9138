/*
 * Indexes black-market statistics from 0; NUM_TYPES, 2, counts the entries.
 */
using OffworldInterfaces;


public enum BlackMarketStatType {
    PURCHASED = 0,
    SPENT,

    NUM_TYPES
}
