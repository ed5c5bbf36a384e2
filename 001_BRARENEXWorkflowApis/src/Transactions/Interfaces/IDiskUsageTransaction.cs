namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The disk usage transaction.
    /// </summary>
    public interface IDiskUsageTransaction
    {
    }
}
