namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Office 365 SharePoint group transaction.
    /// </summary>
    public interface IOffice365SharePointGroupTransaction
    {
    }
}
