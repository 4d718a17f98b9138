/*
 * Building type, declaring only NONE at -1.
 */
using UnityEngine;

namespace OffworldInterfaces {
	public enum BuildingType {
		NONE = -1,
	}
}
