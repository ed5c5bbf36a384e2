namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Exchange distribution list transaction.
    /// </summary>
    public interface IExchangeDistributionListTransaction
    {
    }
}
