/*
 * Building class type, declaring only NONE at -1.
 */
using UnityEngine;

namespace OffworldInterfaces {
	public enum BuildingClassType {
		NONE = -1,
	}
}
