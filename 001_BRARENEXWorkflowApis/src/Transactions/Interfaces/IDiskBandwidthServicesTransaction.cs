namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The disk and bandwidth usage services transaction (no action calls it yet).
    /// </summary>
    public interface IDiskBandwidthServicesTransaction
    {
    }
}
