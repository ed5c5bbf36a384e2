namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The domain registration transaction over the panel database.
    /// </summary>
    public class DomainRegistrationTransaction : ServicesBaseTransaction, IDomainRegistrationTransaction
    {
    }
}
