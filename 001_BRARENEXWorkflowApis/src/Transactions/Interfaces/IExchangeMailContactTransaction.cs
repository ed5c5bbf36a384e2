namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Exchange mail contact transaction.
    /// </summary>
    public interface IExchangeMailContactTransaction
    {
    }
}
