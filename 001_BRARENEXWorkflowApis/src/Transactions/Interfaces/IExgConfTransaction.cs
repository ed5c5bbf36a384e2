namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Exchange configuration transaction.
    /// </summary>
    public interface IExgConfTransaction
    {
    }
}
