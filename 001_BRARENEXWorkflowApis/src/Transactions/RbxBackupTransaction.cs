namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Rbx backup transaction over the panel database.
    /// </summary>
    public class RbxBackupTransaction : ServicesBaseTransaction, IRbxBackupTransaction
    {
    }
}
