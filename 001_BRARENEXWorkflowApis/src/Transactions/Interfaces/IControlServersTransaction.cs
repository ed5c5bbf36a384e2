namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The control servers transaction.
    /// </summary>
    public interface IControlServersTransaction
    {
    }
}
