namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The virtualization services transaction over the panel database.
    /// </summary>
    public class VirtualizationServicesTransaction : ServicesBaseTransaction, IVirtualizationServicesTransaction
    {
    }
}
