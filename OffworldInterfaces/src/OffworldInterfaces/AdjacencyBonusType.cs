/*
 * Adjacency bonus type, declaring only NONE at -1.
 */
using UnityEngine;

namespace OffworldInterfaces {
	public enum AdjacencyBonusType {
		NONE = -1,
	}
}
