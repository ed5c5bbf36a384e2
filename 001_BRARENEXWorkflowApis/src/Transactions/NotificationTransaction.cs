namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The notification transaction over the panel database.
    /// </summary>
    public class NotificationTransaction : ServicesBaseTransaction, INotificationTransaction
    {
    }
}
