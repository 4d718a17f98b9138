/*
 * Black-market class type, declaring only NONE at -1.
 */
using UnityEngine;

namespace OffworldInterfaces {
	public enum BlackMarketClassType {
		NONE = -1,
	}
}
