namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange distribution list transaction over the panel database.
    /// </summary>
    public class ExchangeDistributionListTransaction : ServicesBaseTransaction, IExchangeDistributionListTransaction
    {
    }
}
