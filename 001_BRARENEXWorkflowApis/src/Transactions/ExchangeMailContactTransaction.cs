namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange mail contact transaction over the panel database.
    /// </summary>
    public class ExchangeMailContactTransaction : ServicesBaseTransaction, IExchangeMailContactTransaction
    {
    }
}
