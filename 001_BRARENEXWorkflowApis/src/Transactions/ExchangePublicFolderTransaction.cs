namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange public folder transaction over the panel database.
    /// </summary>
    public class ExchangePublicFolderTransaction : ServicesBaseTransaction, IExchangePublicFolderTransaction
    {
    }
}
