namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The SharePoint group transaction.
    /// </summary>
    public interface ISharePointGroupTransaction
    {
    }
}
