/*
 * Auction events: start, two end outcomes, first bid, outbid; NUM_TYPES counts them.
 */
using UnityEngine;

namespace OffworldInterfaces {
	public enum AuctionState {
		START = 0,
		END_WINNER,
		END_NO_WINNER,
		FIRST_BID,
		OUTBID,

		NUM_TYPES
	}

}
