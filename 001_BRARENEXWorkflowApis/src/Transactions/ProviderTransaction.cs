namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The provider transaction over the panel database.
    /// </summary>
    public class ProviderTransaction : ServicesBaseTransaction, IProviderTransaction
    {
    }
}
