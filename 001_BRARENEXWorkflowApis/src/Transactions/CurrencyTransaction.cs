namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The currency transaction over the panel database.
    /// </summary>
    public class CurrencyTransaction : ServicesBaseTransaction, ICurrencyTransaction
    {
    }
}
