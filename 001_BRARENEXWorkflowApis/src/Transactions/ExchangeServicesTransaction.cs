namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange services transaction over the panel database.
    /// </summary>
    public class ExchangeServicesTransaction : ServicesBaseTransaction, IExchangeServicesTransaction
    {
    }
}
