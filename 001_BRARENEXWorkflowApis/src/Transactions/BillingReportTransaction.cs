namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The billing report transaction over the panel database.
    /// </summary>
    public class BillingReportTransaction : ServicesBaseTransaction, IBillingReportTransaction
    {
    }
}
