namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The queued operation transaction.
    /// </summary>
    public interface IQueuedOperationTransaction
    {
    }
}
