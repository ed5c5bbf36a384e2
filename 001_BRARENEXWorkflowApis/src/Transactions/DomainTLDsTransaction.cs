namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The domain TLDs transaction over the panel database.
    /// </summary>
    public class DomainTLDsTransaction : ServicesBaseTransaction, IDomainTLDsTransaction
    {
    }
}
