namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The provider transaction.
    /// </summary>
    public interface IProviderTransaction
    {
    }
}
