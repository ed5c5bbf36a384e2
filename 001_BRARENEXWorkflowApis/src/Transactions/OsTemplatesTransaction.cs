namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The OS templates transaction over the panel database.
    /// </summary>
    public class OsTemplatesTransaction : ServicesBaseTransaction, IOsTemplatesTransaction
    {
    }
}
