namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The IO transaction over the panel database.
    /// </summary>
    public class IOTransaction : ServicesBaseTransaction, IIOTransaction
    {
    }
}
