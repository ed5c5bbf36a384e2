namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The domain TLD prices transaction over the panel database.
    /// </summary>
    public class DomainTLDPricesTransaction : ServicesBaseTransaction, IDomainTLDPricesTransaction
    {
    }
}
