namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Skype SIP domain transaction over the panel database.
    /// </summary>
    public class SkypeSipDomainTransaction : ServicesBaseTransaction, ISkypeSipDomainTransaction
    {
    }
}
