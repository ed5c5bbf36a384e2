namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The panel configurations transaction.
    /// </summary>
    public interface IHcConfigurationsTransaction
    {
    }
}
