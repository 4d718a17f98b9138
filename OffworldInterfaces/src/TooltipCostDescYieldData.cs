/*
 * Carries three lists of amount and resource-name pairs for a yield block. First is shown as the
 * amount and Second as the resource name.
 */
using System.Collections.Generic;

public class TooltipCostDescYieldData : TooltipDataBase
{
    public List<Pair<string, string>> consumes;
    public List<Pair<string, string>> produces;
    public List<Pair<string, string>> mines;

    public TooltipCostDescYieldData(List<Pair<string, string>> consumes, List<Pair<string, string>> produces, List<Pair<string, string>> mines)
    {
        this.consumes = consumes;
        this.produces = produces;
        this.mines = mines;
    }

    public override void Clear()
    {
        // These lists are the ones passed to the constructor, so the caller's lists are emptied
        // too.
        consumes.Clear();
        produces.Clear();
        mines.Clear();
    }

    public override DataType GetDataType()
    {
        return DataType.COST_YIELDS;
    }
}
