namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The server resources report transaction over the panel database.
    /// </summary>
    public class ServerResourcesReportTransaction : ServicesBaseTransaction, IServerResourcesReportTransaction
    {
    }
}
