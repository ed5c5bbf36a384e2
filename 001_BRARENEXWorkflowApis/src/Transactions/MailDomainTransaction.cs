namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The mail domain transaction over the panel database.
    /// </summary>
    public class MailDomainTransaction : ServicesBaseTransaction, IMailDomainTransaction
    {
    }
}
