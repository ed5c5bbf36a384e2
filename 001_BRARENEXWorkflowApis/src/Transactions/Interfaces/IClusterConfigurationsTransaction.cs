namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The cluster configurations transaction.
    /// </summary>
    public interface IClusterConfigurationsTransaction
    {
    }
}
