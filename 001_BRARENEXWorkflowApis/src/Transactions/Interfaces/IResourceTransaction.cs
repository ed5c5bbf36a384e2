namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The resource transaction.
    /// </summary>
    public interface IResourceTransaction
    {
    }
}
