namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Exchange services transaction.
    /// </summary>
    public interface IExchangeServicesTransaction
    {
    }
}
