/*
 * Report kinds numbered from 0 in listed order; NONE is -1.
 */
namespace OffworldInterfaces {
	public enum QuarterlyReportType {
		NONE = -1,
		CASH,
		DEBT,
		NET_WORTH,
		STOCKPILE_VALUE,
		RESOURCE_PRODUCTION,
		SABOTAGE_TARGET,
		BLACK_MARKET_HACKER_ARRAY,
	}
}
