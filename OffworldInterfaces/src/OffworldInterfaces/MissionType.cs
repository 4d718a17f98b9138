/*
 * Mission kinds numbered from 0 in listed order; NONE is -1.
 */
namespace OffworldInterfaces {
	public enum MissionType {
		NONE = -1,
		CLAIM,
		CONSTRUCT,
		CLAIM_CONSTRUCT,
		MINE,
		REPAIR,
		SHIP_HQ,
	}
}
