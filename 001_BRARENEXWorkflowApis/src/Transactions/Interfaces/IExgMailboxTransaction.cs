namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Exchange mailbox transaction.
    /// </summary>
    public interface IExgMailboxTransaction
    {
    }
}
