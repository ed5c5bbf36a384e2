namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The billing config transaction.
    /// </summary>
    public interface IBillingConfigTransaction
    {
    }
}
