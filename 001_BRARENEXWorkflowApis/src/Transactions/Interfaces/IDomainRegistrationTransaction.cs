namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The domain registration transaction.
    /// </summary>
    public interface IDomainRegistrationTransaction
    {
    }
}
