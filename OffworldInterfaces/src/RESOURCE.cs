/// <summary>
/// Sub-indexes of StatsType.RESOURCE under the names the Steam stats use.
/// </summary>
public enum RESOURCE {
    VALUE_PURCHASED = (int)ResourceStatType.TRADE_PURCHASE,
    VALUE_SPENT = (int)ResourceStatType.AUTO_TRADE_PURCHASE,
    VALUE_SOLD = (int)ResourceStatType.TRADE_SOLD,
    VALUE_RECEIVED = (int)ResourceStatType.AUTO_TRADE_SOLD,
    VALUE_GRANTED = (int)ResourceStatType.OFFWORLD_SOLD,
    TIMES_SHORT = (int)ResourceStatType.SHORTAGES_STARTED,
    TIMES_SURPLUS = (int)ResourceStatType.SURPLUSES_STARTED
}
