/*
 * Building suffix type, with NONE at -1 and FIRST at 0.
 */
using UnityEngine;

namespace OffworldInterfaces {
	public enum BuildingSuffixType {
		NONE = -1,
		FIRST = 0,
	}
}
