namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The log rotation transaction (no action calls it yet).
    /// </summary>
    public interface ILogRotationTransaction
    {
    }
}
