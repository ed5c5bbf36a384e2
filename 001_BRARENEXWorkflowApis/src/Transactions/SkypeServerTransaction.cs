namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Skype server transaction over the panel database.
    /// </summary>
    public class SkypeServerTransaction : ServicesBaseTransaction, ISkypeServerTransaction
    {
    }
}
