namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Exchange mail domain transaction.
    /// </summary>
    public interface IExchangeMailDomainTransaction
    {
    }
}
