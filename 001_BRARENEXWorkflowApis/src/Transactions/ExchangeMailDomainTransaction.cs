namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange mail domain transaction over the panel database.
    /// </summary>
    public class ExchangeMailDomainTransaction : ServicesBaseTransaction, IExchangeMailDomainTransaction
    {
    }
}
