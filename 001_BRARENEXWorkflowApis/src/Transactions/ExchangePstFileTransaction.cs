namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange PST file transaction over the panel database.
    /// </summary>
    public class ExchangePstFileTransaction : ServicesBaseTransaction, IExchangePstFileTransaction
    {
    }
}
