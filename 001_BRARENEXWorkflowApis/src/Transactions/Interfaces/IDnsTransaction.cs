namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The DNS transaction.
    /// </summary>
    public interface IDnsTransaction
    {
    }
}
