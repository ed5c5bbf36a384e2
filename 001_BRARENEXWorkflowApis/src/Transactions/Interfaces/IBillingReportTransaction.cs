namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The billing report transaction.
    /// </summary>
    public interface IBillingReportTransaction
    {
    }
}
