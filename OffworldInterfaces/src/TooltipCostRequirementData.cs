/// <summary>
/// Plain values for one requirement row; moneyCost defaults to null, which hides the cost on the
/// row.
/// </summary>
public class TooltipCostRequirementData
{
    public bool isChecked;
    public bool isBlocked;
    public bool canAfford;
    public string requirement;
    public string fraction;
    public string moneyCost;

    public TooltipCostRequirementData(bool isChecked, bool isBlocked, bool canAfford, string requirement, string fraction, string moneyCost = null)
    {
        this.isChecked = isChecked;
        this.isBlocked = isBlocked;
        this.canAfford = canAfford;
        this.requirement = requirement;
        this.fraction = fraction;
        this.moneyCost = moneyCost;
    }
}
