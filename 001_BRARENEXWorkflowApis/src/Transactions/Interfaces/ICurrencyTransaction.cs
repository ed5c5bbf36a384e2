namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The currency transaction.
    /// </summary>
    public interface ICurrencyTransaction
    {
    }
}
