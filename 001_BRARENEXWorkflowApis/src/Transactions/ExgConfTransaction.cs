namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange configuration transaction over the panel database.
    /// </summary>
    public class ExgConfTransaction : ServicesBaseTransaction, IExgConfTransaction
    {
    }
}
