namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange user photo transaction over the panel database.
    /// </summary>
    public class ExchangeUserPhotoTransaction : ServicesBaseTransaction, IExchangeUserPhotoTransaction
    {
    }
}
