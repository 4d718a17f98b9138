/*
 * Resource statistics in trade, production, consumption, demand and shortage or surplus groups,
 * numbered from 0, so NUM_TYPES, 17, counts them all.
 */
using OffworldInterfaces;


public enum ResourceStatType {

    // trade
    TRADE_PURCHASE = 0,
    AUTO_TRADE_PURCHASE,
    TRADE_SOLD,
    AUTO_TRADE_SOLD,
    OFFWORLD_SOLD,

    // production
    PRODUCED,

    // consumption
    CONSTRUCTION_CONSUMED,
    UPGRADE_CONSUMED,
    PATENT_CONSUMED,
    RESEARCH_CONSUMED,
    BUILDING_CONSUMED,
    LIFE_SUPPORT_CONSUMED,

    // demand
    LAUNCHED,

    // shortage/surplus
    SHORTAGES_STARTED,
    SURPLUSES_STARTED,
    SHORTAGES_SPENT,
    SURPLUSES_SPENT,

    NUM_TYPES
}
