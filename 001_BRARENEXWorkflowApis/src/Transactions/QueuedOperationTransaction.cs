namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The queued operation transaction over the panel database.
    /// </summary>
    public class QueuedOperationTransaction : ServicesBaseTransaction, IQueuedOperationTransaction
    {
    }
}
