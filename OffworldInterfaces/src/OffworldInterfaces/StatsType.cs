/*
 * Stat categories numbered from 0; NUM_TYPES counts them, seven.
 */
namespace OffworldInterfaces {
	public enum StatsType {
		RESOURCE = 0,
		BLACK_MARKET,
		BUILDING,
		PATENT,
		TECHNOLOGY,
		SABOTAGE,
		SABOTAGE_TARGET,
		NUM_TYPES
	}
}
