namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The server resources report transaction.
    /// </summary>
    public interface IServerResourcesReportTransaction
    {
    }
}
