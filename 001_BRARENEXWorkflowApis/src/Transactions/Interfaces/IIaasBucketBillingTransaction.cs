namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The IaaS bucket billing transaction.
    /// </summary>
    public interface IIaasBucketBillingTransaction
    {
    }
}
