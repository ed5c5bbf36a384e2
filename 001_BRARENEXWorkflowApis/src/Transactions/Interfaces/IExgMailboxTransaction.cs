namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Exchange;

    /// <summary>
    /// The Exchange mailbox transaction.
    /// </summary>
    public interface IExgMailboxTransaction
    {
        /// <summary>
        /// The mailbox record, or null.
        /// </summary>
        ExgMailboxDto GetExchangeMailboxRecord(int mailboxId);
    }
}
