namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The SharePoint services transaction over the panel database.
    /// </summary>
    public class SharePointServiceTransaction : ServicesBaseTransaction, ISharePointServiceTransaction
    {
    }
}
