namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The notification transaction.
    /// </summary>
    public interface INotificationTransaction
    {
    }
}
