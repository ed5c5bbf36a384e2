namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The settings transaction.
    /// </summary>
    public interface ISettingsTransaction
    {
    }
}
