namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The domain TLD prices transaction.
    /// </summary>
    public interface IDomainTLDPricesTransaction
    {
    }
}
