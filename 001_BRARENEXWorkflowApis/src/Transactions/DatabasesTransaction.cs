namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The databases transaction over the panel database.
    /// </summary>
    public class DatabasesTransaction : ServicesBaseTransaction, IDatabasesTransaction
    {
    }
}
