namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The billing config transaction over the panel database.
    /// </summary>
    public class BillingConfigTransaction : ServicesBaseTransaction, IBillingConfigTransaction
    {
    }
}
