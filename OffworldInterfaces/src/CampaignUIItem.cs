/*
 * Identifies the campaign screen's buttons and data fields, numbered from 0; NUM_ITEMS follows the
 * last entry and equals their count, 20.
 */
using UnityEngine;
using UnityEngine.UI;

using LansaNix;
using LansaNix.Binding;

using OffworldInterfaces;


public enum CampaignUIItem {
    EXIT, START, RESULTS, LOG, PURCHASE_PERK, PURCHASED_PERK, 
    FUNDS, INCOME, SCORE, PLAYER, PERK, ROTATE_LEFT, ROTATE_RIGHT,
    RESULTS_NEXT, RESULTS_PREV, RESULTS_BACK, GAME_PHASE,
    DATA_FUNDS, DATA_DEBT, DATA_INCOME, 
    NUM_ITEMS
}
