namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Rbx backup transaction (no action calls it yet).
    /// </summary>
    public interface IRbxBackupTransaction
    {
    }
}
