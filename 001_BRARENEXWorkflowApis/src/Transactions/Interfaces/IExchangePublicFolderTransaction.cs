namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Exchange public folder transaction.
    /// </summary>
    public interface IExchangePublicFolderTransaction
    {
    }
}
