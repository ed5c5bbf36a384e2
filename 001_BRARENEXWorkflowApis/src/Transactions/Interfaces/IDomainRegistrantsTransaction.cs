namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The domain registrants transaction.
    /// </summary>
    public interface IDomainRegistrantsTransaction
    {
    }
}
