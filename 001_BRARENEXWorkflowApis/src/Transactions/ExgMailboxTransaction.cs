namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange mailbox transaction over the panel database.
    /// </summary>
    public class ExgMailboxTransaction : ServicesBaseTransaction, IExgMailboxTransaction
    {
    }
}
