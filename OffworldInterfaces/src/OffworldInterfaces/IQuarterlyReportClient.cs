using System.Collections.Generic;

namespace OffworldInterfaces
{
    /// <summary>
    /// Read-only view of the quarterly report.
    /// </summary>
    public interface IQuarterlyReportClient
    {
        QuarterlyReportType getType();
        List<QuarterlyReportLine> getLines();
    }
}
