/*
 * Audio type, declaring only NONE at -1.
 */
using UnityEngine;

namespace OffworldInterfaces {
	public enum AudioTypeT {
		NONE = -1,
	}
}
