namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The domain registrants transaction over the panel database.
    /// </summary>
    public class DomainRegistrantsTransaction : ServicesBaseTransaction, IDomainRegistrantsTransaction
    {
    }
}
