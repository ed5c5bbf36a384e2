namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The resource transaction.
    /// </summary>
    public class ResourceTransaction : ServicesBaseTransaction, IResourceTransaction
    {
    }
}
