
/// <summary>
/// data1 values of the flyout buttons, as the ItemType the main HUD event handler reads.
/// </summary>
public static class EventCode
{
    public const int INPUT_BUILD = (int)ItemType.CONSTRUCT;
    public const int INPUT_PATENT = (int)ItemType.PATENT;
    public const int INPUT_RESEARCH = (int)ItemType.RESEARCH;
    public const int INPUT_ESPIONAGE = (int)ItemType.ESPIONAGE;
    public const int INPUT_LAUNCH = (int)ItemType.LAUNCH;
    // A queued order: hover shows it, a right click cancels it (data2 order type, data3 index).
    public const int BUTTON_CANCEL = (int)ItemType.ORDER;
    public const int BUTTON_REPAY_DEBT = (int)ItemType.PAY_DEBT;
}
