namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The disk and bandwidth usage services transaction over the panel database.
    /// </summary>
    public class DiskBandwidthServicesTransaction : ServicesBaseTransaction, IDiskBandwidthServicesTransaction
    {
    }
}
