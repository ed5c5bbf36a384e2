namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Exchange user photo transaction.
    /// </summary>
    public interface IExchangeUserPhotoTransaction
    {
    }
}
