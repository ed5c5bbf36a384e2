namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The servers transaction.
    /// </summary>
    public interface IServersTransaction
    {
    }
}
