namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The user transaction.
    /// </summary>
    public interface IUserTransaction
    {
    }
}
