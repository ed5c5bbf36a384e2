namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Provisioning.BIL.Transactions.Interfaces;

    /// <summary>
    /// The billing services transaction over the panel database.
    /// </summary>
    public class BillingServicesTransaction : ServicesBaseTransaction, IBillingServicesTransaction
    {
    }
}
