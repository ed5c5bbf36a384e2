namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Exchange PST file transaction.
    /// </summary>
    public interface IExchangePstFileTransaction
    {
    }
}
