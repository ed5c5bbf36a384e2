namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The composite resource transaction over the panel database.
    /// </summary>
    public class CResourceTransaction : ServicesBaseTransaction, ICResourceTransaction
    {
    }
}
