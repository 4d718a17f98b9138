/*
 * Eight named colors numbered 0 to 7; NUM_TYPES is 8.
 */
using UnityEngine;

namespace OffworldInterfaces {
	public enum ColorType { BLUE = 0, RED, GREEN, CYAN, MAGENTA, YELLOW, WHITE, BLACK, NUM_TYPES }

}
