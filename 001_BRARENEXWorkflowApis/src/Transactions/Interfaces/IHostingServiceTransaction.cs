namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The hosting service transaction.
    /// </summary>
    public interface IHostingServiceTransaction
    {
    }
}
