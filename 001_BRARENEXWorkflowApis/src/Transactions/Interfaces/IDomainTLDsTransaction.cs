namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The domain TLDs transaction.
    /// </summary>
    public interface IDomainTLDsTransaction
    {
    }
}
