
/// <summary>
/// data1 values of the HUD panels' buttons, as the ItemType the main HUD event handler reads.
/// </summary>
public static class GUIActionType
{
    public const int BLACK_MARKET_PURCHASE = (int)ItemType.BLACK_MARKET;
    public const int BLACK_MARKET_SABOTAGE = (int)ItemType.SABOTAGE;
    // data2 player, data3 > 0 buys and <= 0 sells.
    public const int BS_BUY_STOCK = (int)ItemType.STOCK;
    public const int BS_UPGRADE_HQ = (int)ItemType.UPGRADE;
    public const int CENTER_ON_TILE = (int)ItemType.VIEW_TILE;
    public const int FOUND_HQ_TYPE = (int)ItemType.FOUND;
    public const int HOVER_STOCK_BUTTON = (int)ItemType.STOCK_LINE;
    public const int SELECT_ENGINEER = (int)ItemType.PLAYER_INFO;
    public const int SELECT_ENGINEER_HQ_NOT_SUDD = (int)ItemType.BOUGHT_PLAYER;
    public const int SHOW_AUCTION_PANEL = (int)ItemType.AUCTION_MINIMIZE;
    public const int SHOW_AUCTION_PREVIEW = (int)ItemType.AUCTION_UPCOMING;
}
