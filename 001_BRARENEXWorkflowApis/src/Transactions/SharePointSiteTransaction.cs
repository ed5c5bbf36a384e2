namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The SharePoint site transaction over the panel database.
    /// </summary>
    public class SharePointSiteTransaction : ServicesBaseTransaction, ISharePointSiteTransaction
    {
    }
}
