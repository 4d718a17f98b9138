
/// <summary>
/// The amount a market buy or sell button trades (data3 of its TRADE action).
/// </summary>
public enum ResourceTransactionQuantity
{
    NEGATIVE_TEN = -10,
    POSITIVE_TEN = 10
}
