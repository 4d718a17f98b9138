/*
 * Both pools grow on demand and never shrink. Each list has a used-count: the first used-count
 * entries are handed out this frame, and the rest wait for the next acquire. Update only resets
 * the counts, so the objects already built are reused instead of allocated again.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Per-frame scratch objects. What is acquired stays valid until the next Update, which hands
/// every object back for reuse.
/// </summary>
public class PoolManager
{
    List<StringBuilder> mScratchStringBuilders = new List<StringBuilder>();
    int miScratchStringBuildersUsed;
    List<TooltipDescTextData> mTooltipDescTextData = new List<TooltipDescTextData>();
    int miTooltipDescTextDataUsed;

    public PoolManager()
    {
    }

    public void Update()
    {
        miScratchStringBuildersUsed = 0;
        miTooltipDescTextDataUsed = 0;
    }

    public StringBuilder AcquireScratchStringBuilder()
    {
        if (miScratchStringBuildersUsed == mScratchStringBuilders.Count)
        {
            mScratchStringBuilders.Add(new StringBuilder());
        }
        // The post-increment returns the entry at the used-count and advances it: with 2 of 3
        // builders used, this returns entry 2 and the count becomes 3.
        StringBuilder sb = mScratchStringBuilders[miScratchStringBuildersUsed++];
        // Clearing the length drops text written in an earlier frame while the builder keeps its
        // capacity.
        sb.Length = 0;
        return sb;
    }

    public TooltipDescTextData AcquireTooltipDescTextData(string text)
    {
        if (miTooltipDescTextDataUsed == mTooltipDescTextData.Count)
        {
            mTooltipDescTextData.Add(new TooltipDescTextData());
        }
        TooltipDescTextData data = mTooltipDescTextData[miTooltipDescTextDataUsed++];
        data.Clear();
        data.text = text;
        return data;
    }
}
