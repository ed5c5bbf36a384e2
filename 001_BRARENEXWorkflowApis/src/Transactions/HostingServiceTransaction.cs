namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The hosting service transaction over the panel database.
    /// </summary>
    public class HostingServiceTransaction : ServicesBaseTransaction, IHostingServiceTransaction
    {
    }
}
