/*
 * Reads one mailbox row from exchange_recipients, using the column list that
 * ExchangeResourceMailboxTransaction defines.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange mailbox transaction over the panel database (exchange_recipients).
    /// </summary>
    public class ExgMailboxTransaction : ServicesBaseTransaction, IExgMailboxTransaction
    {
        /// <inheritdoc />
        public ExgMailboxDto GetExchangeMailboxRecord(int mailboxId)
        {
            // like '%Mailbox' admits only recipient types ending in Mailbox, so any other
            // recipient with that id gives null.
            return Db.QueryFirstOrDefault<ExgMailboxDto>(
                "select " + ExchangeResourceMailboxTransaction.MailboxColumns + " from exchange_recipients where recipient_id = @mailboxId and recipient_type like '%Mailbox'", new { mailboxId });
        }
    }
}
