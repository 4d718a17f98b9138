/*
 * Auction kinds; PERK is 5, past NUM_TYPES 4, so it lies outside 0 to 3.
 */
using UnityEngine;

namespace OffworldInterfaces {
	public enum AuctionType { 
        NONE = -1, 
        PATENT = 0, SABOTAGE, TILE, CLAIM, 

        NUM_TYPES,

        PERK 
    }

}
