namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The SharePoint group transaction.
    /// </summary>
    public class SharePointGroupTransaction : ServicesBaseTransaction, ISharePointGroupTransaction
    {
    }
}
