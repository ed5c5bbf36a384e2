namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The host messages services transaction over the panel database.
    /// </summary>
    public class HostMessagesServicesTransaction : ServicesBaseTransaction, IHostMessagesServicesTransaction
    {
    }
}
