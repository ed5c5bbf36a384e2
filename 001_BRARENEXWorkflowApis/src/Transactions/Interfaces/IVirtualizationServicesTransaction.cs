namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The virtualization services transaction (no action calls it yet).
    /// </summary>
    public interface IVirtualizationServicesTransaction
    {
    }
}
