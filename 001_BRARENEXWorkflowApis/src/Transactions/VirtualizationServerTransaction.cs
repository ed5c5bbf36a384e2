namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The virtualization server transaction over the panel database.
    /// </summary>
    public class VirtualizationServerTransaction : ServicesBaseTransaction, IVirtualizationServerTransaction
    {
    }
}
