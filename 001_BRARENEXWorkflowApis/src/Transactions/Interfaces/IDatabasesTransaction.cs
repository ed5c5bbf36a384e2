namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The databases transaction.
    /// </summary>
    public interface IDatabasesTransaction
    {
    }
}
