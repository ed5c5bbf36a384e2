namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The log rotation transaction over the panel database.
    /// </summary>
    public class LogRotationTransaction : ServicesBaseTransaction, ILogRotationTransaction
    {
    }
}
