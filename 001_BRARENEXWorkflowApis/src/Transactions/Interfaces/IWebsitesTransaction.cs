namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The websites transaction.
    /// </summary>
    public interface IWebsitesTransaction
    {
    }
}
