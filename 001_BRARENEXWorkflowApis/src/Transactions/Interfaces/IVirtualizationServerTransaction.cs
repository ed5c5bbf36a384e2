namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The virtualization server transaction (no action calls it yet).
    /// </summary>
    public interface IVirtualizationServerTransaction
    {
    }
}
