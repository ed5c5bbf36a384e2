namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The IaaS bucket billing transaction over the panel database.
    /// </summary>
    public class IaasBucketBillingTransaction : ServicesBaseTransaction, IIaasBucketBillingTransaction
    {
    }
}
