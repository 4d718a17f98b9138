/*
 * Campaign states: NONE at -1, three rounds in order, then LOST and WON.
 */
using OffworldInterfaces;


public enum CampaignState { 
    NONE = -1, 
    GROWTH_ROUND = 0, ELIMINATION_ROUND, FINAL_ROUND, LOST, WON
}
