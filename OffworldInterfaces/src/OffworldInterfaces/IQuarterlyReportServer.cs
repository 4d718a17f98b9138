namespace OffworldInterfaces
{
    /// <summary>
    /// Server view of the quarterly report; only this side builds it.
    /// </summary>
    public interface IQuarterlyReportServer : IQuarterlyReportClient
    {
        void updateReport();
    }
}
