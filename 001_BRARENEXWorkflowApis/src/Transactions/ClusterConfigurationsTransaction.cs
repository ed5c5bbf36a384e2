namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The cluster configurations transaction over the panel database.
    /// </summary>
    public class ClusterConfigurationsTransaction : ServicesBaseTransaction, IClusterConfigurationsTransaction
    {
    }
}
