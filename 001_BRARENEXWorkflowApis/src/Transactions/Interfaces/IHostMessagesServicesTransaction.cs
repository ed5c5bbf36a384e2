namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The host messages services transaction (no action calls it yet).
    /// </summary>
    public interface IHostMessagesServicesTransaction
    {
    }
}
