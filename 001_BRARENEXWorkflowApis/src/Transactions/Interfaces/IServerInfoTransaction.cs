namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The server info transaction.
    /// </summary>
    public interface IServerInfoTransaction
    {
    }
}
