namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The error log transaction (no action calls it yet).
    /// </summary>
    public interface IErrorLogTransaction
    {
    }
}
