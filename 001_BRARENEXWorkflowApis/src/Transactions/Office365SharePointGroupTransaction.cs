namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Office 365 SharePoint group transaction over the panel database.
    /// </summary>
    public class Office365SharePointGroupTransaction : ServicesBaseTransaction, IOffice365SharePointGroupTransaction
    {
    }
}
