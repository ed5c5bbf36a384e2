namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Office 365 SharePoint site transaction.
    /// </summary>
    public interface IOffice365SharePointSiteTransaction
    {
    }
}
