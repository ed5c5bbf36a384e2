namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The disk usage transaction over the panel database.
    /// </summary>
    public class DiskUsageTransaction : ServicesBaseTransaction, IDiskUsageTransaction
    {
    }
}
