namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The SharePoint site transaction.
    /// </summary>
    public interface ISharePointSiteTransaction
    {
    }
}
