namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The IaaS transaction over the panel database.
    /// </summary>
    public class IaasTransaction : ServicesBaseTransaction, IIaasTransaction
    {
    }
}
