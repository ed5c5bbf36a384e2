namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The panel configurations transaction over the panel database.
    /// </summary>
    public class HcConfigurationsTransaction : ServicesBaseTransaction, IHcConfigurationsTransaction
    {
    }
}
