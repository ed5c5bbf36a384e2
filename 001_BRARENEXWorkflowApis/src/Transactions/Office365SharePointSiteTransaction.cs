namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Office 365 SharePoint site transaction over the panel database.
    /// </summary>
    public class Office365SharePointSiteTransaction : ServicesBaseTransaction, IOffice365SharePointSiteTransaction
    {
    }
}
