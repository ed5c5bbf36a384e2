namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The error log transaction over the panel database.
    /// </summary>
    public class ErrorLogTransaction : ServicesBaseTransaction, IErrorLogTransaction
    {
    }
}
